/*
 * Lets the player pick a team for the current tournament. It fills up to ten logo slots from the
 * tournament's participant list and hides the unused slots. Each tap moves the selection marker
 * and records the chosen team in TournamentManager right away. Play then starts the tournament, or
 * goes to the tournament menu if it is already completed.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.UI;

public class TeamSelection : MonoBehaviour {

    TournamentManager.TournamentTeamIds userTeam;

    TeamInfo selectedTeam;
    
    public GameObject selectionIndicator;
    
    public TeamInfo defaultTeam;
    
    public GameObject teamsContainer;

    List <TournamentManager.TournamentTeamIds>tournamentParticipants;

    public void showTeamSelection()
    {
        tournamentParticipants = GameManager.getInstance().GetComponent<TournamentManager>().getTournamentParticipants();
        userTeam = defaultTeam.teamId;
        gameObject.SetActive(true); 
        GameManager.getInstance().GetComponent<TournamentManager>().setUserTeam(userTeam);

        // Slot i gets participant i, so the container needs at least as many children as there are
        // participants.
        for (int i = 0; i < tournamentParticipants.Count; i++)
        {
            teamsContainer.transform.GetChild(i).gameObject.SetActive(true);
            // Logos load from Resources by the enum name in lower case, so each team needs a
            // sprite with that exact lower-case name.
            string logoPath = "ui/logos/" + tournamentParticipants[i].ToString().ToLower();
            Debug.Log("logoPath = " + logoPath);
            Sprite logoSprite = Resources.Load<Sprite>(logoPath);

            teamsContainer.transform.GetChild(i).GetComponent<Image>().sprite = logoSprite;
            teamsContainer.transform.GetChild(i).GetComponent<TeamInfo>().teamId = tournamentParticipants[i];
        }
        // Slots from the participant count up to index 9 are hidden, which assumes the container
        // holds at least ten children.
        for (int i = tournamentParticipants.Count; i < 10; i++)
        {
            teamsContainer.transform.GetChild(i).gameObject.SetActive(false);
        }
        
        // Selecting the default team places the marker on it and records it again as the user
        // team.
        onTeamSelect(defaultTeam);
    }

    public void onPlaybtn()
    {
        gameObject.SetActive(false);
        GameManager.getInstance().GetComponent<TournamentManager>().startTournament();

        // The tournament can already be completed after starting, in which case the menu is shown
        // instead of a match.
        if (GameManager.getInstance().GetComponent<TournamentManager>().getIsTournamentCompleted())
        {
            GameManager.getInstance().GetComponent<UIController>().enterTournamentMenu();

        }
        else
        {
            GameManager.getInstance().setUserTeamName(GameManager.getInstance().GetComponent<TournamentManager>().getUserSelectedTeam());

            GameManager.getInstance().setOpponentTeamName("" + GameManager.getInstance().GetComponent<TournamentManager>().getOpponentTeam());
            
            GameManager.getInstance().GetComponent<UIController>().startNextMatch();
        }
    }

    public void onTeamSelect(TeamInfo team)
    {
        selectedTeam = team;
        selectionIndicator.transform.position = team.gameObject.transform.position;
        userTeam = selectedTeam.teamId;
        // The choice is stored immediately, so pressing Play needs no separate confirmation of the
        // team.
        GameManager.getInstance().GetComponent<TournamentManager>().setUserTeam(userTeam);

    }

    public void onBackBtn()
    {
        gameObject.SetActive(false);
        GameManager.getInstance().GetComponent<UIController>().showHomeMenu();
    }

    

}
