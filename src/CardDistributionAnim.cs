/*
 * Deals three face-down cards to each waiting player when the game raises its card-distribution
 * event, one card at a time in seat order starting after the dealer. A coroutine spawns a spinning
 * clone of the card prefab at a deck marker and tweens it to the seat's card slot, then reveals
 * the slot's own card. The deal stops early if the game leaves the GAMEISON state or the current
 * channel loses its game data. After a full deal, waiting players become BLIND, and the turn and
 * its timeout start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

public class CardDistributionAnim : MonoBehaviour {

    /// <summary>
    /// The clone spawned most recently; Update spins it while this is non-null, and Reset nulls it
    /// to stop the spin.
    /// </summary>
    private GameObject cardObj = null;
    /// <summary>
    /// Every clone spawned during a deal is added here so Reset can destroy it.
    /// </summary>
    private List<GameObject> cardsList = new List<GameObject>();
    public GameObject cards;
    public Transform initalCardPosition;
    private List<Player> playerList = new List<Player>();
    /// <summary>
    /// Home parent of the deck marker, cached in OnEnable; the marker is moved into each seat's
    /// container for a card and returned here afterwards.
    /// </summary>
    private Transform cardTargetParent;

    private void OnEnable()
    {
        cardTargetParent = initalCardPosition.parent;
        TeenPattiGameEvents.CardDistribution += StartCardDistribution;
    }

    private void OnDisable()
    {
        // Destroys any clones still in flight so a disabled view leaves no stray cards.
        Reset();
        TeenPattiGameEvents.CardDistribution -= StartCardDistribution;
    }

    void StartCardDistribution()
    {
        // The deal order must be rebuilt before the coroutine reads playerList.
        RestPlayerList();

        StartCoroutine(PlayerCardDistribute(initalCardPosition));

    }

    private void Update()
    {
        if (cardObj != null)
        {
            // Spins about the z axis at 1000 degrees per second, independent of frame rate.
            cardObj.transform.Rotate(Vector3.forward * Time.deltaTime * 1000);
        }
    }

    IEnumerator PlayerCardDistribute(Transform cardInitPos)
    {
        cardInitPos.parent = cardTargetParent.transform;
        // Every deal, and every card below, starts from this same local point under the home
        // parent.
        cardInitPos.transform.localPosition = new Vector3(0, 84.8f, 0);
        // If the game is not on, the coroutine ends without dealing or starting a turn.
        if (TeenPattiFactory.game.joinTable.gamedata.gamestate == GameState.GAMEISON)
        {
            // Three rounds, one card per waiting player per round; i also selects the i-th slot
            // under the seat's CardBack.
            for (int i = 0; i < 3; i++)
            {
                if (TeenPattiFactory.game.joinTable.gamedata.gamestate != GameState.GAMEISON)
                {
                    Reset();
                    yield break;
                }

                for (int j = 0; j < playerList.Count; j++)
                {
                    // Only WAITING players are dealt, e.g. three waiting players get nine cards,
                    // about 2.25 seconds at 0.25 s apiece.
                    if (playerList[j].playerState == PlayerState.WAITING)
                    {
                        Audiomanager.Audio.PlaySfx(SFX.CardDistribution);

                        int seatpos = playerList[j].playerRotatedPos;

                        GameObject card;
                        // Seat 3 takes its slots from a CardPanel path when a local player is
                        // seated.
                        if (seatpos == 3 && TeenPattiFactory.game.mySittedPlayer != null)
                        {
                            card = GamePlayScreen.Instance.playerViews[seatpos].gameObject.transform.FindChild("PlayerContainer").FindChild("Card_Container").FindChild("CardPanel").FindChild("CardBack").GetChild(i).gameObject;
                        }
                        else
                        {
                            card = GamePlayScreen.Instance.playerViews[seatpos].gameObject.transform.FindChild("PlayerContainer").FindChild("Card_Container").FindChild("CardBack").GetChild(i).gameObject;
                        }

                        GamePlayScreen.Instance.playerViews[seatpos].gameObject.transform.FindChild("PlayerContainer").FindChild("Card_Container").gameObject.SetActive(true);
                        card.transform.parent.gameObject.SetActive(true);

                        cardObj = Instantiate(cards, cardInitPos.localPosition, Quaternion.identity) as GameObject;

                        // Setting parent keeps the marker's world position, so its localPosition
                        // now gives the same deck point in the slot container's space; the clone
                        // starts there and tweens to the slot.
                        cardInitPos.parent = card.transform.parent;
                        cardObj.transform.parent = card.transform.parent;
                        cardObj.transform.localPosition = cardInitPos.localPosition;
                        cardsList.Add(cardObj);
                        cardObj.transform.localScale = Vector3.one;

                        TweenPosition tp = cardObj.GetComponent<TweenPosition>();
                        tp.from = cardObj.transform.localPosition;
                        tp.to = card.transform.localPosition;
                        tp.Play();

                        // When the tween ends, the slot's own card is shown, the clone hidden, and
                        // the marker sent back home for the next card.
                        tp.AddOnFinished(() => {
                            cardObj.transform.eulerAngles = new Vector3(0, 0, card.transform.eulerAngles.z);
                            card.SetActive(true);
                            cardObj.SetActive(false);

                            cardInitPos.parent = cardTargetParent.transform;
                            cardInitPos.transform.localPosition = new Vector3(0, 84.8f, 0);
                        });
                        yield return new WaitForSeconds(0.25f);

                        // After each card the deal aborts, destroying clones, if the channel's
                        // game data is gone or the game has left GAMEISON.
                        if (!TeenPattiFactory.GameDataMap.ContainsKey(TeenPattiFactory.currentChannelID))
                        {
                            Reset();
                            yield break;
                        }
                        if (TeenPattiFactory.game.joinTable.gamedata.gamestate != GameState.GAMEISON)
                        {
                            Reset();
                            yield break;
                        }
                    }
                }
            }

            // The full deal ends by clearing clones, then moving players to BLIND before the turn
            // and its timeout start.
            Reset();
            AllPlayersCardsDistributed();
            GamePlayScreen.Instance.PlayerTurn();
            TeenPattiFactory.game.StartTimeOut();
        }
    }

    void AllPlayersCardsDistributed()
    {
        foreach (Player player in TeenPattiFactory.game.joinTable.players.Values)
        {
            if (player.playerState == PlayerState.WAITING)
            {
                // WAITING becomes BLIND, and the seat view is refreshed with the new state.
                player.playerState = PlayerState.BLIND;

                GamePlayScreen.Instance.playerViews[player.playerRotatedPos].PlayerViewActivate(player);
            }
        }
    }
    void Reset()
    {
        for (int i = 0; i < cardsList.Count; i++)
        {
            GameObject card = cardsList[i];
            Destroy(card);
        }
        cardObj = null;
    }

    void RestPlayerList()
    {
        // Players sorted by rotated seat position give the base seat order.
        playerList = new List<Player>(TeenPattiFactory.game.joinTable.players.Values);

        playerList = playerList.OrderBy(player => player.playerRotatedPos).ToList();

        string dealerPlayer = TeenPattiFactory.game.joinTable.gamedata.dealerToken;

        int pos = 0;
        for (int i = 0; i < playerList.Count; i++)
        {
            if (playerList[i].playerId == dealerPlayer)
            {
                pos = i;
                break;
            }
        }

        // Rotates the list so the seat after the dealer is first and the dealer last, e.g.
        // [A,B,C,D] with dealer B becomes [C,D,A,B]; if the dealer is last or not found the
        // rotation starts from index 0.
        if (pos != playerList.Count - 1)
        {
            List<Player> tempList = new List<Player>();

            for (int i = pos + 1; i < playerList.Count; i++)
            {
                tempList.Add(playerList[i]);
            }
            for (int i = 0; i <= pos; i++)
            {
                tempList.Add(playerList[i]);
            }

            playerList = tempList;
        }
    }
}
