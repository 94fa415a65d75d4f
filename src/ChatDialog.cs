/*
 * Shows a chat popup that lists the table's chat messages and sends new ones to the server. OnShow
 * subscribes DisplayChats to TeenPattiEvents.OnChat and then replays every chat stored in
 * TeenPattiFactory.game.playerChats. OnHide unsubscribes and destroys every row, so each opening
 * rebuilds the list from the stored chats. Typed text and preset message buttons both end in
 * SendChatMsg, which hides the popup once the request has been made.
 */
using UnityEngine;
using SimpleJson;

public class ChatDialog : PopUpBase
{

    public UILabel ChatInputLabel;
    public GameObject senderPrefab;
    public GameObject receiverPrefab;
    public UIGrid MsgGrid;
    /// <summary>
    /// Upper limit on rows kept in the grid. DisplayChats removes the oldest row once this count is
    /// passed.
    /// </summary>
    public int chatCount = 0;
    public override void OnShow(object data = null)
    {
        TeenPattiEvents.OnChat += DisplayChats;
        for (int i = 0; i < TeenPattiFactory.game.playerChats.Count; i++)
        {
            DisplayChats(TeenPattiFactory.game.playerChats[i]);
        }
    }
    public override void OnHide()
    {
        TeenPattiEvents.OnChat -= DisplayChats;
        // DestroyImmediate makes childCount fall during the loop. Destroy is deferred to the end
        // of the frame, so with it this while loop would never end.
        while (MsgGrid.transform.childCount > 0)
        {
            DestroyImmediate(MsgGrid.transform.GetChild(0).gameObject);
        }
    }

    public override void OnButtonClick(GameObject button)
    {
        switch (button.name)
        {
            case "InputMsg":
                SendChatMsg();
                break;
            case "CloseBtn":

                Audiomanager.Audio.PlaySfx(SFX.Button_Click);
                PopUpManager.HideOverlayedPopUp(PopUpType.ChatDialog);
                break;
        }
        // Preset message buttons are matched by tag, not by name. The button's label text is
        // copied into the input field and then sent like typed text.
        if ((button.tag == "cutsomMsg"))
        {
            ChatInputLabel.transform.parent.GetComponent<UIInput>().value = button.GetComponentInChildren<UILabel>().text;
            SendChatMsg();
        }
        MsgGrid.enabled = true;
    }
    private void SendChatMsg()
    {
        Audiomanager.Audio.PlaySfx(SFX.Chat_Sound);
        // Empty input sends nothing and leaves the popup open. The server callback ignores its
        // response.
        if (!string.IsNullOrEmpty(ChatInputLabel.text))
        {
            TeenPattiFactory.api.Request("connector.entryHandler.chat",
                (JsonObject callBack) =>
                {
                }
                , JsonFactory.GetChatDetail(ProfileData.playerId, TeenPattiFactory.game.joinTable.channelid, ChatInputLabel.text), true);
            PopUpManager.HideOverlayedPopUp(PopUpType.ChatDialog);
        }
    }

    void DisplayChats(Chat chat)
    {
        GameObject _go;
        // The player's own messages use the sender prefab with a "Me:" prefix, and the input is
        // reset to its placeholder state. Other players' messages show their name instead.
        if (chat.playerToken == ProfileData.playerId)
        {
            _go = Instantiate(senderPrefab) as GameObject;
            _go.gameObject.GetComponentInChildren<UILabel>().text ="Me:"+ chat.text;
            ChatInputLabel.text = "Custom Text";
            ChatInputLabel.transform.parent.GetComponent<UIInput>().value = string.Empty;
        }
        else
        {
            _go = Instantiate(receiverPrefab) as GameObject;
            _go.gameObject.GetComponentInChildren<UILabel>().text = chat.playerName + ":" + chat.text;
        }

            _go.transform.parent = MsgGrid.transform;
            _go.transform.localPosition = new Vector3(60, -232, 0);
            _go.transform.localScale = new Vector3(1, 1, 1);
            MsgGrid.gameObject.GetComponent<UIGrid>().enabled = true;
             // Once the grid holds more than chatCount rows, the first (oldest) child is
             // destroyed. Only one row is removed per added chat, and Destroy takes effect at
             // frame end.
             if (MsgGrid.transform.childCount > chatCount)
            {
                Destroy(MsgGrid.transform.GetChild(0).gameObject);
            }
    }
}
