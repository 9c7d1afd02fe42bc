/*
 * Tags a UI object with the team id that team selection reads and writes.
 */
using UnityEngine;

public class TeamInfo : MonoBehaviour
{
    public TournamentManager.TournamentTeamIds teamId;
}
