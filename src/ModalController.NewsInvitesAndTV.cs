/*
 * Builds and drives several modal panels: a paged news feed, friend and clan invite rows, fixture
 * sharing, and the TV replay list. The news feed reads gm.gameData.infoData through the shared
 * counters currentNewsArticle and currentMaxInfoPanels, and each visible row is paired with a
 * separate hitbox object that carries the clickable Button. Images and row heights are filled in
 * later by coroutines, so rows first appear with a loader image. The TV list is fetched once
 * through an AjaxRequest, and its callback parses the reply into gameData and then shows the
 * leaderboard panel.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Facebook.Unity;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.Networking;

public partial class ModalController : MonoBehaviour {
    
    /// <summary>
    /// Renders the articles from currentNewsArticle up to currentMaxInfoPanels (exclusive), then
    /// adds a load-more button if more remain. For example, with the counter at 0 and the max at 3,
    /// it renders items 0 to 2; pressing load more raises the max to 6 and renders 3 to 5. The
    /// dtDateTime argument is overwritten in every case before use, so its incoming value does not
    /// matter.
    /// </summary>
    public void reGenerateNewsArticles(DateTime dtDateTime, GameObject activePanel, Transform hitBoxPanel){
        for (var i = 0; i < currentMaxInfoPanels; i++) {
            // Stops at the page limit so a second call resumes where the previous one ended
            // instead of starting over.
            if (currentNewsArticle == currentMaxInfoPanels) {
                break;
            }
            int infoBoxType = gm.gameData.infoData[currentNewsArticle].BoxType;

            // Types 1 and 2 are video rows, 3 is an update row with body text, and 4 is a text
            // row; any other type adds no row but still advances the counter.
            switch (infoBoxType) {
                case 1:
                case 2:
                    var rowPanel = Instantiate(GetModalPrefab(infoRowVideo), activePanel.transform, false);

                    var rowPanelHitbox = Instantiate(GetModalPrefab(infoRowVideoHitbox), hitBoxPanel.transform, false);

                    var setImage = rowPanel.transform.Find("InfoHeading/Image").GetComponent<Image>();
                    var loaderImage = rowPanel.transform.Find("InfoHeading/LoaderImage").GetComponent<Image>();

                    var getInfoVideoImage = gm.gameData.infoData[currentNewsArticle].VideoImageURL;
                
                    StartCoroutine(getImage(setImage, loaderImage, getInfoVideoImage));

                    // Type 2 uses the video layout without a play button.
                    if (infoBoxType == 2) {
                        rowPanel.transform.Find("InfoHeading/playButton").gameObject.SetActive(false);
                    }
                    else {
                        rowPanel.transform.Find("InfoHeading/playButton").gameObject.SetActive(true);
                    }

                    String getLinkUrl = gm.gameData.infoData[currentNewsArticle].LinkURL;
                    var hitBoxButton = rowPanelHitbox.transform;
                    // Clears any existing listeners so the hitbox only opens this article's link.
                    hitBoxButton.GetComponent<Button>().onClick.RemoveAllListeners();
                    hitBoxButton.GetComponent<Button>().onClick.AddListener(() => {
                        OpenPage(getLinkUrl);
                    });

                    // InfoDate is seconds since the Unix epoch in UTC, converted to local time.
                    // For example, 86400 gives 2 January 1970, which shows as "02 / 01" in a UTC
                    // time zone.
                    dtDateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
                    dtDateTime = dtDateTime.AddSeconds(gm.gameData.infoData[currentNewsArticle].InfoDate).ToLocalTime();

                    rowPanel.transform.Find("InfoHeading/InfoTitleText").GetComponent<Text>().text = gm.gameData.infoData[currentNewsArticle].InfoTitle;
                    rowPanel.transform.Find("InfoHeading/InfoContentText").GetComponent<Text>().text = gm.gameData.infoData[currentNewsArticle].Category;
                    rowPanel.transform.Find("InfoHeading/InfoDateText").GetComponent<Text>().text = dtDateTime.ToString("dd / MM");                

                    break;
                case 3:
                    Debug.Log("News Update Number " + currentNewsArticle + " is Update");

                    var rowPanelUpdate = Instantiate(GetModalPrefab(infoRowTextUpdate), activePanel.transform, false);
                    var rowPanelUpdateHitbox = Instantiate(GetModalPrefab(infoRowTextUpdateHitbox), hitBoxPanel.transform, false);

                    var setImageUpdate = rowPanelUpdate.transform.Find("InfoHeading/Image").GetComponent<Image>();
                    var loaderImageUpdate = rowPanelUpdate.transform.Find("InfoHeading/LoaderImage").GetComponent<Image>();

                    String getLinkUrlUpdate = gm.gameData.infoData[currentNewsArticle].LinkURL;
                    var hitBoxButtonUpdate = rowPanelUpdateHitbox.transform;
                    hitBoxButtonUpdate.GetComponent<Button>().onClick.RemoveAllListeners();
                    hitBoxButtonUpdate.GetComponent<Button>().onClick.AddListener(() => {
                        OpenPage(getLinkUrlUpdate);
                    });

                    dtDateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
                    dtDateTime = dtDateTime.AddSeconds(gm.gameData.infoData[currentNewsArticle].InfoDate).ToLocalTime();

                    rowPanelUpdate.transform.Find("InfoHeading").transform.Find("InfoTitleText").GetComponent<Text>().text = gm.gameData.infoData[currentNewsArticle].InfoTitle;
                    rowPanelUpdate.transform.Find("InfoHeading/InfoContentText").GetComponent<Text>().text = gm.gameData.infoData[currentNewsArticle].Category;
                    rowPanelUpdate.transform.Find("InfoHeading").transform.Find("InfoDateText").GetComponent<Text>().text = dtDateTime.ToString("dd / MM");

                    String infoMessageUpdate = gm.gameData.infoData[currentNewsArticle].InfoMessage;
                    // The message uses ",," for a line break and ".." for a bullet; for example,
                    // "A,,..B" becomes "A", a new line, then "•B".
                    infoMessageUpdate = infoMessageUpdate.Replace(",,", "\n");
                    infoMessageUpdate = infoMessageUpdate.Replace("..", "•");

                    String getInfoImageUpdate = gm.gameData.infoData[currentNewsArticle].ImageURL;

                    StartCoroutine(getImage(setImageUpdate, loaderImageUpdate, getInfoImageUpdate));

                    var textMessageUpdate = rowPanelUpdate.transform.Find("InfoBodyTextContainer").transform.Find("InfoBodyText").GetComponent<RectTransform>();
                    // The hitbox copy gets the same text so its layout grows to the same height as
                    // the visible row.
                    var textMessageHitboxUpdate = rowPanelUpdateHitbox.transform.Find("InfoBodyTextContainer").transform.Find("InfoBodyText").GetComponent<RectTransform>();

                    textMessageUpdate.GetComponent<Text>().text = infoMessageUpdate;
                    textMessageHitboxUpdate.GetComponent<Text>().text = infoMessageUpdate;

                    // Resizes the row's sprite after layout has run, so the background fits the
                    // height the message text produced.
                    StartCoroutine(SetMessageHeight(rowPanelUpdate.GetComponent<SpriteRenderer>(), rowPanelUpdate.GetComponent<RectTransform>()));
                    
                    break;

                case 4:
                    var rowPanelText = Instantiate(GetModalPrefab(infoRowText), activePanel.transform, false);
                    var rowPanelTextHitbox = Instantiate(GetModalPrefab(infoRowTextHitbox), hitBoxPanel.transform, false);

                    var setImageText = rowPanelText.transform.Find("InfoHeading/Image").GetComponent<Image>();
                    var loaderImageText = rowPanelText.transform.Find("InfoHeading/LoaderImage").GetComponent<Image>();

                    String getLinkUrlText = gm.gameData.infoData[currentNewsArticle].LinkURL;
                    var hitBoxButtonText = rowPanelTextHitbox.transform;
                    hitBoxButtonText.GetComponent<Button>().onClick.RemoveAllListeners();
                    hitBoxButtonText.GetComponent<Button>().onClick.AddListener(() => {
                        OpenPage(getLinkUrlText);
                    });

                    dtDateTime = new System.DateTime(1970, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
                    dtDateTime = dtDateTime.AddSeconds(gm.gameData.infoData[currentNewsArticle].InfoDate).ToLocalTime();

                    rowPanelText.transform.Find("InfoHeading/InfoTitleText").GetComponent<Text>().text = gm.gameData.infoData[currentNewsArticle].InfoTitle;
                    rowPanelText.transform.Find("InfoHeading/InfoContentText").GetComponent<Text>().text = gm.gameData.infoData[currentNewsArticle].Category;
                    // This format has a trailing space, unlike the other cases.
                    rowPanelText.transform.Find("InfoHeading/InfoDateText").GetComponent<Text>().text = dtDateTime.ToString("dd / MM ");

                    String getInfoImageText = gm.gameData.infoData[currentNewsArticle].ImageURL;

                    StartCoroutine(getImage(setImageText, loaderImageText, getInfoImageText));

                    // Fits the row background to the row height, as in the update case.
                    StartCoroutine(SetMessageHeight(rowPanelText.GetComponent<SpriteRenderer>(), rowPanelText.GetComponent<RectTransform>()));
                    
                    break;
            }

            // Advances even for unknown box types, so every entry is consumed exactly once.
            currentNewsArticle++;
        }

        //Create Read More Button
        
        if (currentMaxInfoPanels < gm.gameData.infoData.Length) {
            
            // Like the articles, the button is a visual row plus a separate hitbox that receives
            // the click.
            var rowPanel2 = Instantiate(GetModalPrefab(loadMoreButton), activePanel.transform, false);
            var rowPanelHitbox2 = Instantiate(GetModalPrefab(loadMoreButtonHitbox), hitBoxPanel.transform, false);

            rowPanel2.transform.Find("InfoHeading/ButtonImage/ButtonText").GetComponent<Text>().text = Translation.GetText("more-info");

            var hitBoxButton2 = rowPanelHitbox2.transform;
            hitBoxButton2.GetComponent<Button>().onClick.RemoveAllListeners();
            // Removes this button pair, extends the page by 3 capped at the list length, and
            // renders the next batch below. A fresh button is created only if items still remain.
            hitBoxButton2.GetComponent<Button>().onClick.AddListener(() => {
                Destroy(rowPanel2);
                Destroy(rowPanelHitbox2);
                this.currentMaxInfoPanels = currentMaxInfoPanels + 3;

                if (currentMaxInfoPanels >= gm.gameData.infoData.Length) {
                    currentMaxInfoPanels = gm.gameData.infoData.Length;
                }
                this.reGenerateNewsArticles(dtDateTime, activePanel, hitBoxPanel);
            });
        }
    }

    /// <summary>
    /// Downloads the image at getUrl, turns it into a sprite covering the whole texture with its
    /// pivot at the bottom-left, then hides the loader and shows the image.
    /// </summary>
    IEnumerator getImage(Image setImage, Image loaderImage, string getUrl = "http://visualise.com/wp-content/uploads/2015/07/news-thumbnail-youtube-1020x620-c-default.jpg") {
        WWW www = new WWW(getUrl);
        yield return www;

        setImage.sprite = Sprite.Create(www.texture, new Rect(0, 0, www.texture.width, www.texture.height), new Vector2(0, 0));

        loaderImage.gameObject.SetActive(false);
        setImage.gameObject.SetActive(true);
    }

    /// <summary>
    /// Waits 0.1 seconds so the layout system has sized the RectTransform, then copies its height
    /// onto the sprite while keeping the sprite's width.
    /// </summary>
    IEnumerator SetMessageHeight(SpriteRenderer image, RectTransform rect)
    {
        yield return new WaitForSeconds(0.1f);
        image.size = new Vector2(image.size.x, rect.sizeDelta.y);
    }

    /// <summary>
    /// Uses the same 0.1-second wait, then sets the preferred layout height from the measured body
    /// text height. This call throws if textRect has no LayoutElement.
    /// </summary>
    IEnumerator SetTextHeight(RectTransform textRect, RectTransform rowBodyText)
    {
        yield return new WaitForSeconds(0.1f);
        textRect.GetComponent<LayoutElement>().preferredHeight = rowBodyText.sizeDelta.y;
    }

    /// <summary>
    /// Removes both row objects, sends the acceptance through clan, and rebuilds the local invite
    /// array without any invite from this sender, so duplicate invites from the same sender all
    /// disappear.
    /// </summary>
    private void AcceptFriendRequestInvite(GameObject rowPanel, GameObject rowPanelHitbox, int CustomerID) {
        Destroy(rowPanel);
        Destroy(rowPanelHitbox);
        clan.acceptFriendRequest(CustomerID);

        var updatedFriendData = new List<FriendInviteData>(gm.gameData.friendInviteData);
        updatedFriendData.RemoveAll(c => c.SenderCustomerID == CustomerID);
        gm.gameData.friendInviteData = updatedFriendData.ToArray();
    }

    /// <summary>
    /// Mirrors the accept path but sends a rejection; the local invite array is filtered the same
    /// way by sender ID.
    /// </summary>
    private void RejectFriendRequestInvite(GameObject rowPanel, GameObject rowPanelHitbox, int CustomerID) {
        Destroy(rowPanel);
        Destroy(rowPanelHitbox);
        clan.rejectFriendRequest(CustomerID);

        var updatedFriendData = new List<FriendInviteData>(gm.gameData.friendInviteData);
        updatedFriendData.RemoveAll(c => c.SenderCustomerID == CustomerID);
        gm.gameData.friendInviteData = updatedFriendData.ToArray();
    }

    private void ViewFriendRequestProfile(int CustomerID) {
        this.ProfileHandler(CustomerID);
    }

    /// <summary>
    /// Removes the row pair and forwards the acceptance to clan; gameData.clanInviteData is not
    /// changed here.
    /// </summary>
    private void AcceptClanInvite(GameObject rowPanel, GameObject rowPanelHitbox, int clanID) {
        Destroy(rowPanel);
        Destroy(rowPanelHitbox);

        clan.AcceptClanInvite(clanID);
    }

    /// <summary>
    /// After rejecting, drops every local invite for this clan ID so the row does not come back
    /// when the list is rebuilt.
    /// </summary>
    private void RejectClanInvite(GameObject rowPanel, GameObject rowPanelHitbox, int clanID) {
        Destroy(rowPanel);
        Destroy(rowPanelHitbox);

        clan.RejectClanInvite(clanID);

        var updatedClanData = new List<ClanInviteData>(gm.gameData.clanInviteData);
        updatedClanData.RemoveAll(c => c.ClanID == clanID);
        gm.gameData.clanInviteData = updatedClanData.ToArray();
    }

    /// <summary>
    /// Tells the player how long until sharing is allowed again by replacing the "{30}" placeholder
    /// with the remaining timer rounded down; for example, 12.7 shows as 12.
    /// </summary>
    private void disabledShareFixture() {
        var getText = Translation.GetText("fixture-share-again");
        getText = getText.Replace("{30}", Mathf.Floor((float)showFixtureShareTimer).ToString());
        gm.ShowToast(getText, true);
    }

    /// <summary>
    /// Posts a share command for the fixture to the clan chat through the socket client, using the
    /// typed message or a default one, and starts a 30-unit cooldown.
    /// </summary>
    private void shareFixture(long fixtureID) {
        
        // Reads the message from a scene object found by name, so it must be done before
        // closeAllModals runs on the next steps.
        var getShareText = GameObject.Find("ShareFixtureMessage").transform.Find("Text").GetComponent<Text>().text;

        if (getShareText == string.Empty) {
            getShareText = "Check this replay!";
        }

        var getGm = GameObject.Find("GameManager").GetComponent<GameManager>();
        closeAllModals();

        // The share button is disabled and the timer starts at 30, which is the value
        // disabledShareFixture reports through its placeholder.
        this.showFixtureShareButton = false;
        
        this.showFixtureShareTimer = 30;

        var postVariables = new Dictionary<string, string> {
            { "postaction", "sharefixture" },
            { "clanId", getGm.gameData.clanData.clanID.ToString() },
            { "clanMessage", getShareText },
            { "messageClubName", getGm.gameData.clubData.clubName },
            { "fixtureID", fixtureID.ToString() }
        };

        GameObject.Find("SocketClient").GetComponent<SocketClient>().SendCommandToSocket(postVariables);
    }

    /// <summary>
    /// Requests the TV fixture list only when no reply is cached in tvFixtureData; otherwise it
    /// does nothing. Each request adds a new AjaxRequest component to this object.
    /// </summary>
    private void GetTVFixtureListData() {
        var getGm = GameObject.Find("GameManager").GetComponent<GameManager>();

        if (tvFixtureData == null) {
            AjaxRequest ajax = gameObject.AddComponent<AjaxRequest>();

            var postVariables = new Dictionary<string, string> {
                { "postaction", "tvfixtureList" }
            };

            ajax.Post(postVariables, new AjaxRequestWWWCallback(GetTVFixtureListDataCallback));
        }
    }

    /// <summary>
    /// Caches the raw reply, so later calls to GetTVFixtureListData skip the network. It then
    /// parses the reply as GameData, keeps only its tvFixtureData, and opens leaderboard tab 3 for
    /// the player's current arena level.
    /// </summary>
    private void GetTVFixtureListDataCallback(UnityWebRequest response) {
        var getGm = GameObject.Find("GameManager").GetComponent<GameManager>();
        this.tvFixtureData = response.downloadHandler.text;

        string json = response.downloadHandler.text;
        getGm.gameData.tvFixtureData = JsonUtility.FromJson<GameData>(json).tvFixtureData;

        this.ShowLeaderboardPanel(3, Util.GetArenaLevel(getGm.gameData.clubData.gamePoints));
    }

    /// <summary>
    /// Opens the TV modal, reusing the friends modal prefab under the name "TVModal", and shows a
    /// loading text until the fixture list arrives. When the list is already cached, no request is
    /// sent, so the leaderboard panel is not opened from here.
    /// </summary>
    public void ShowTVListModal() {
        var gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        GameObject tvModal = displayModal(GetModalPrefab(friendsModal), Translation.GetText("match-replays"), 1, false, false);
        tvModal.transform.Find("BottomPanel").Find("LoadingPanel").Find("Text").GetComponent<Text>().text = Translation.GetText("loading") + "...";
        tvModal.name = "TVModal";
        // Looks up the arena level label by name, so the modal must already be in the scene when
        // this runs.
        GameObject.Find("TVArenaLevel").GetComponent<Text>().text = Util.GetArenaLevelName(Util.GetArenaLevel(gm.gameData.clubData.gamePoints));
        this.GetTVFixtureListData();
    }

    public void ShowFriendsAreaModal() {
        // Clears the friendly-picker flag before startup, so this opening of the friends area is
        // treated as a plain view rather than a picker.
        clan.viewFriendlyPickerIntent = false;
        clan.FacebookStartup();
    }
}
