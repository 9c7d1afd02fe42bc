using UnityEngine;

/// <summary>
/// Plays the commentary for a four or a six.
/// </summary>
public class CommentaryManager : MonoBehaviour
{
    public AudioSource fourCommentary;
    public AudioSource sixCommentary;

    public void playCommentary(int runs)
    {
        if (runs == 6)
        {
            sixCommentary.Play();
        }
        else if (runs == 4)
        {
            fourCommentary.Play();
        }
    }
}
