/*
 * Closes a gate once the player first comes within 46 units. A squeak plays at once, a closing
 * clip after 0.7 s and a closed clip after 2.6 s, all scaled by the Global sound volume. Each
 * frame after that, the Fence_L and Fence_R children turn in opposite directions at 25 degrees per
 * second around their local Z axis. Each fence stops turning once its local Y euler angle leaves
 * its range. All three sounds stop whenever the left fence's renderer is disabled.
 */
using UnityEngine;

public class Gate : MonoBehaviour
{
    private AudioSource audio1;
    private AudioSource audio2;
    private AudioSource audio3;
    public AudioClip squeakSound;
    public AudioClip closingSound;
    public AudioClip closedSound;

    private Global globals;

    private Transform fenceLeft;
    private Transform fenceRight;
    private GameObject player;

    private bool closeGate;

    // Use this for initialization
    void Start () {
        globals = GameObject.Find("Global").GetComponent<Global>();

        audio1 = transform.gameObject.AddComponent<AudioSource>();
        audio2 = transform.gameObject.AddComponent<AudioSource>();
        audio3 = transform.gameObject.AddComponent<AudioSource>();

        fenceLeft = transform.FindChild("Tomb04_e/Fence_L");
        fenceRight = transform.FindChild("Tomb04_e/Fence_R");
        player = GameObject.Find("Player");
    }

    // Update is called once per frame
    void Update () {
	    // closeGate latches, so the sounds start only on the first approach.
	    if ((transform.position - player.transform.position).magnitude < 46 && !closeGate)
        {
            closeGate = true;
            PlayCloseSounds();
        }
        if (closeGate)
        {
            if (fenceLeft.localRotation.eulerAngles.y >= 289)
            {
                fenceLeft.Rotate(Vector3.forward, 25 * Time.deltaTime);
            }

            if (fenceRight.localRotation.eulerAngles.y <= 71)
            {
                fenceRight.Rotate(Vector3.forward, -25 * Time.deltaTime);
            }
        }

        // Stop also cancels clips still waiting on PlayDelayed.
        if (!fenceLeft.renderer.enabled)
        {
            audio1.Stop();
            audio2.Stop();
            audio3.Stop();
        }
    }

    private void PlayCloseSounds()
    {
        audio1.volume = 0.2f * globals.GetSoundVolume();
        audio1.PlayOneShot(squeakSound);
        audio2.clip = closingSound;
        audio2.volume = 0.3f * globals.GetSoundVolume();
        audio2.PlayDelayed(0.7f);
        audio3.volume = 0.7f * globals.GetSoundVolume();
        audio3.clip = closedSound;
        audio3.PlayDelayed(2.6f);
    }
}
