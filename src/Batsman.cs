using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The batsmen at the crease: the striker's swing, its timing and hit effect, the names at both
/// ends and the team's kit.
/// </summary>
public class Batsman : MonoBehaviour
{
    /// <summary>
    /// Time from the start of the swing to contact.
    /// </summary>
    public float perfectTime = 0.2f;
    public GameObject hitEffect;
    public Text strikerName;
    public Text nonStrikerName;
    public Image kit;

    public float getPerfectTime()
    {
        return perfectTime;
    }

    public void setAnimationState(int state)
    {
        GetComponent<Animator>().SetInteger("anim_id", state);
    }

    public void playShotHitEffect()
    {
        hitEffect.SetActive(true);
        hitEffect.GetComponent<ParticleSystem>().Play();
    }

    /// <summary>
    /// The two batsmen swap ends.
    /// </summary>
    public void changeBatsmanStrike()
    {
        string striker = strikerName.text;
        strikerName.text = nonStrikerName.text;
        nonStrikerName.text = striker;
    }

    /// <summary>
    /// The striker goes; BatsmanSelection names the batsman who comes in.
    /// </summary>
    public void setBatsmanOut()
    {
        strikerName.text = string.Empty;
    }

    /// <summary>
    /// Kits load from Resources at ui/kits/ plus the lowercase team id.
    /// </summary>
    public void setBatsmanTeam(TournamentManager.TournamentTeamIds team)
    {
        kit.sprite = Resources.Load<Sprite>("ui/kits/" + team.ToString().ToLower());
    }
}
