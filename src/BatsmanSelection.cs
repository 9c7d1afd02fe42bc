using System.Collections.Generic;
using System.Xml;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Offers the squad in GameManager.userTeamPlayersData before the first ball and after each wicket.
/// Players who have batted this innings can't be picked; a slot shows this by its child 0.
/// </summary>
public class BatsmanSelection : MonoBehaviour
{
    public Transform playersContainer;

    List<int> battedPlayers = new List<int>();

    /// <summary>
    /// playersContainer needs a slot for every player of the squad; the rest are hidden.
    /// </summary>
    public void createBatsmanSelection()
    {
        GameManager gameManager = GameManager.getInstance();
        // No ball has been played, so a new innings starts with both openers still to come.
        if (gameManager.getUserTeamStatus().ballsPlayed == 0)
        {
            battedPlayers.Clear();
            gameManager.batsman.strikerName.text = string.Empty;
            gameManager.batsman.nonStrikerName.text = string.Empty;
        }
        gameObject.SetActive(true);
        XmlNodeList players = gameManager.userTeamPlayersData;
        for (int i = 0; i < playersContainer.childCount; i++)
        {
            Transform slot = playersContainer.GetChild(i);
            slot.gameObject.SetActive(i < players.Count);
            if (i < players.Count)
            {
                slot.GetComponent<Text>().text = players[i].InnerText;
                slot.GetChild(0).gameObject.SetActive(battedPlayers.Contains(i));
            }
        }
    }

    /// <summary>
    /// The picked player comes in on strike; at the start of an innings the next player yet to bat
    /// opens with him.
    /// </summary>
    public void onBatsmanSelect(int playerIndex)
    {
        if (battedPlayers.Contains(playerIndex))
        {
            return;
        }
        GameManager gameManager = GameManager.getInstance();
        XmlNodeList players = gameManager.userTeamPlayersData;
        battedPlayers.Add(playerIndex);
        gameManager.batsman.strikerName.text = players[playerIndex].InnerText;
        if (gameManager.batsman.nonStrikerName.text == string.Empty)
        {
            int partner = 0;
            while (battedPlayers.Contains(partner))
            {
                partner++;
            }
            battedPlayers.Add(partner);
            gameManager.batsman.nonStrikerName.text = players[partner].InnerText;
        }
        gameObject.SetActive(false);
        gameManager.startCricketGame();
    }
}
