/*
 * Plays a short splash animation: the ball spins, shrinks from ten times its size and fades in
 * while the two hands slide inward and fade in, and the text fades in after a delay. Two seconds
 * later FadeOut moves the hands back out, drops the ball and fades the text, and Hide then parks
 * the object and disables the component. Start records the ball position and text colour and
 * pushes the hands outward, so each PlaySplash can restore those values and tween the hands back
 * by the same offset. isPlaying blocks overlapping runs until Hide clears it.
 */
using UnityEngine;

public class DefSplashController : MonoBehaviour
{
    public Transform mainAnchor;
    public GameObject text;
    public GameObject ball;
    public GameObject[] hands;
    private Vector3 initialBallPos;
    private bool isPlaying = false;
    private Color initialTextColor;

    /// <summary>
    /// Local x offset shared by every hand move: Start and FadeOut push the hands apart by it and
    /// PlaySplash pulls them back by the same amount, so they end each cycle where they started.
    /// </summary>
    private float handsDisplace = .8f;
    
    // Use this for initialization
    void Start()
    {
        initialBallPos = ball.transform.localPosition;
        
        Vector3 initialHand1Pos = hands[0].transform.localPosition;
        
        // hands must hold at least two entries; hands[0] goes left and hands[1] goes right.
        hands[0].transform.localPosition = new
            Vector3(initialHand1Pos.x - handsDisplace, initialHand1Pos.y, initialHand1Pos.z);
        
        hands[1].transform.localPosition = new
            Vector3(hands[1].transform.localPosition.x + handsDisplace, hands[1].transform.localPosition.y, hands[1].transform.localPosition.z);

        initialTextColor = text.renderer.material.color;


        Hide();
    }
    
    void Update()
    {
        
    }

    public void PlaySplash()
    {
        if (!isPlaying)
        {
            isPlaying = true;

            // Copies the full anchor position, which undoes the fixed z = -2 that Hide sets.
            transform.localPosition = mainAnchor.localPosition;

            ball.transform.localPosition = initialBallPos;

            text.renderer.material.color = initialTextColor;
            
            iTween.RotateBy(ball, Vector3.up * 5, 2);
            
            iTween.ScaleFrom(ball, 10 * ball.transform.localScale, 1);

            iTween.FadeFrom(ball, 0, 1);
            
            iTween.MoveBy(hands[0], iTween.Hash("x", handsDisplace, "time", 1f, "islocal", true));

            iTween.FadeFrom(hands[0], 0, 1);
            
            iTween.MoveBy(hands[1], iTween.Hash("x", -handsDisplace, "time", 1f, "islocal", true));

            iTween.FadeFrom(hands[1], 0, 1);


            iTween.FadeFrom(text, iTween.Hash("amount", 0f, "time", .5f, "delay", .75f));
            

            // FadeOut schedules Hide 1.2 s later, so isPlaying stays true for about 3.2 s and
            // calls made during that time do nothing.
            Invoke("FadeOut", 2);
        }
    }

    void FadeOut()
    {
        iTween.MoveBy(hands[0], iTween.Hash("x", -handsDisplace, "time", 1f, "islocal", true));

        iTween.MoveBy(hands[1], iTween.Hash("x", handsDisplace, "time", 1f, "islocal", true));

        iTween.MoveBy(ball, iTween.Hash("y", -.5f, "time", 1f, "islocal", true, "easetype", iTween.EaseType.easeInBack));

        iTween.FadeTo(text, 0, 1);

        Invoke("Hide", 1.2f);
    }

    void Hide()
    {
        // Keeps the anchor's x and y but uses a fixed depth of -2.
        transform.localPosition = new Vector3(mainAnchor.localPosition.x, mainAnchor.localPosition.y, -2);

        enabled = false;

        // Cleared last so the next PlaySplash can start a new cycle.
        isPlaying = false;
    }
}
