/*
 * Builds and fills several picker modals: language, clan country, badge, home kit, redeem code,
 * name change, a no-credits notice and the multi-page new-players summary. The list pickers share
 * one pattern: displayModal creates the modal, modalContentManager.GetModalContents supplies the
 * panel for visible rows, SetupModalScrollArea runs as a coroutine, and each entry gets a visual
 * row plus a clickable hitbox row at the same index. Row clicks write the chosen value into a Clan
 * field or a UI label, then call closeModal. showNewPlayersModal walks
 * gm.gameData.playerChangesData, places cards through the draw* helpers and records the pages to
 * show in panelsToMake and maxFeaturePages. DisplayNewFeaturesPage then switches between those
 * pages each time the button is pressed.
 */
using System.Collections;
using System.Collections.Generic;
using Newtonsoft.Json;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing.Security;
using System;


public partial class ModalController : MonoBehaviour {

    /// <summary>
    /// Lists every language from Translation.GetAvailableLanguages as a tappable row, and tints the
    /// row whose text matches the saved PlayerPrefs string.
    /// </summary>
    public void showLanguagesModal() {
			GameObject modal = displayModal(GetModalPrefab(languageModal), Translation.GetText("settings-language"), 1, true, false);
			// Hitbox rows are cloned into LanguagePanel, while visual rows go into the panel
			// returned by modalContentManager, so each language gets two objects linked by
			// rowIndex.
			Transform panelTransform = modal.transform.Find ("BottomPanel").transform.Find ("ScrollView").transform.Find ("LanguagePanel");
            GameObject rowPanel = panelTransform.transform.Find ("RowHitBox").gameObject;

            //show the scrollview gameobject - ModalContentsManager will populate it with contents 
            Transform innerBottomPanelTransform = modal.transform.Find("BottomPanel");
            GameObject innerBottomPanel = innerBottomPanelTransform.Find("ScrollView").gameObject;
            // Half the scroll view's height is handed to GetModalContents as an offset, so the
            // content panel is placed relative to the centre of the ScrollView.
            float offset = innerBottomPanel.GetComponent<RectTransform>().sizeDelta.y / 2;

            // The same id 13 is passed here and to SetupModalScrollArea, so both calls refer to
            // the same content set.
            GameObject activePanel = modalContentManager.GetModalContents(13, offset);

            StartCoroutine(SetupModalScrollArea(activePanel, innerBottomPanel, 13));

            List<string> languages = Translation.GetAvailableLanguages();
            // langText and langCode are declared inside the loop body, so each click listener
            // captures its own language rather than the last one.
            for(int i = 0; i < languages.Count; i++) {
                int rowIndex = i;
                string langText = languages[i];
                string langCode = Translation.GetLanguageCodeForBackEnd (languages [i]);
                
                GameObject clone = GenerateVisualRow(activePanel, rowIndex, 0); 
                GameObject hitbox = GenerateHitboxRow (panelTransform, rowIndex);

                // Marks the language that is currently saved by comparing the display text with
                // the PlayerPrefs value stored under that key.
                if (langText.Equals(PlayerPrefs.GetString("ASDFLKJASFD2321-O3000zk")))
                    clone.GetComponent<SpriteRenderer>().color = Util.HexToColour ("47FF2764");
                
                clone.transform.Find("Text").GetComponent<Text>().text = langText;
                // The click only calls translation.UpdateLanguage and does not close the modal
                // here.
                hitbox.GetComponent<Button>().onClick.AddListener(()=> { translation.UpdateLanguage(langCode, langText); });
                // Links the invisible hitbox to the visual row's Animator, so pressing the hitbox
                // animates the row the user actually sees.
                hitbox.GetComponent<RemoteButtonAnimator> ().SetupRemoteAnimator (clone.GetComponent<Animator>());
            }

			// Templates are switched off only after the loop, so every row generated above is made
			// while its template is still active.
			activePanel.transform.Find("RowPanel").gameObject.SetActive(false);
            rowPanel.SetActive(false);
	}

    /// <summary>
    /// Opens the country picker. The three flags are passed through to the row click handler, which
    /// uses them to choose which Clan field and which label receive the selection.
    /// </summary>
    public void ShowClanCountriesModal(bool searchForClub, bool create, bool hideAnyOption) {
        GameObject modal = displayModal(GetModalPrefab(clanCountryModal), Translation.GetText("countries"), 1, false, false);
        StartCoroutine(DrawCountriesInModal(modal, searchForClub, create, hideAnyOption));
    }

    /// <summary>
    /// Coroutine that fills the country list in this order: an optional "any" row (code 0), an
    /// international row (code 999), the player's own club country if set, then every other code in
    /// clan.countryCodes. It pauses after each ten entries of the last group.
    /// </summary>
    IEnumerator DrawCountriesInModal(GameObject modal, bool searchForClub, bool create, bool hideAnyOption) {
        Transform countryPanel = modal.transform.Find("BottomPanel").transform.Find("ScrollView").transform.Find("CountryPanel");
        GameObject rowPanel = countryPanel.transform.Find ("RowHitBox").gameObject;

        //show the scrollview gameobject - ModalContentsManager will populate it with contents 
        Transform innerBottomPanelTransform = modal.transform.Find("BottomPanel");
        GameObject innerBottomPanel = innerBottomPanelTransform.Find("ScrollView").gameObject;

        float offset = innerBottomPanel.GetComponent<RectTransform>().sizeDelta.y / 2;

        // Id 4 is given both to GetModalContents and to SetupModalScrollArea below, tying the
        // content panel to the same scroll setup.
        GameObject activePanel = modalContentManager.GetModalContents(4, offset);

        StartCoroutine(SetupModalScrollArea(activePanel, innerBottomPanel, 4));

        // Unlike the language modal, the templates are hidden before any rows are made, so each
        // generated row below is switched on explicitly with SetActive(true).
        rowPanel.SetActive(false);
        activePanel.transform.Find("RowPanel").gameObject.SetActive(false);
        
        // rowPanelCnt is the position of the next row across all groups. With hideAnyOption false,
        // "any" is row 0, international row 1 and the own country row 2.
        int rowPanelCnt = 0;
        GameObject clone = null;
        GameObject cloneHitBox = null;
        
        if(!hideAnyOption) {
            clone = GenerateVisualRow(activePanel, rowPanelCnt, 0);
            clone.SetActive(true);
            cloneHitBox = GenerateHitboxRow(countryPanel, rowPanelCnt);
            cloneHitBox.SetActive(true);
            clone.GetComponentInChildren<Text>().text = Translation.GetText("any");
            cloneHitBox.GetComponent<Button>().onClick.AddListener(()=> {
                CountriesModalSelectionClick(searchForClub, create, Translation.GetText("any"), 0); });
            rowPanelCnt++;                
        }

        clone = GenerateVisualRow(activePanel, rowPanelCnt, 0);
        clone.SetActive(true);
        cloneHitBox = GenerateHitboxRow(countryPanel, rowPanelCnt);
        cloneHitBox.SetActive(true);
        clone.GetComponentInChildren<Text>().text = Translation.GetText("cn-international");
        cloneHitBox.GetComponent<Button>().onClick.AddListener(()=> {
            CountriesModalSelectionClick(searchForClub, create, Translation.GetText("cn-international"), 999); });
        rowPanelCnt++;

        GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();
        int ownCountryCode = gm.gameData.clubData.numericCountryCode;
        // List.Remove deletes only the first matching code. If clan.countryCodes held the own code
        // twice, one copy would still be drawn in the loop below.
        List<int> countryCodeList = new List<int> (this.clan.countryCodes); // create copy of countryCodeList to avoid editing the original
        // A code of 0 or less means no own country is set, so this row is skipped and the list
        // keeps all codes.
        if (ownCountryCode > 0) {
            countryCodeList.Remove (ownCountryCode); // remove your own clan's country
            try {
                // The name is looked up before any row objects are made. If clan.clanCountries has
                // no entry for the code, the exception leaves no half-built row, and drawing
                // carries on with the other countries.
                string countryName = Translation.GetText("cn-" + clan.clanCountries[ownCountryCode]);

                clone = GenerateVisualRow(activePanel, rowPanelCnt, 0);
                clone.SetActive(true);
                cloneHitBox = GenerateHitboxRow(countryPanel, rowPanelCnt);
                cloneHitBox.SetActive(true);
                clone.GetComponentInChildren<Text>().text = countryName;
                cloneHitBox.GetComponent<Button>().onClick.AddListener(()=> {
                    CountriesModalSelectionClick(searchForClub, create, countryName, ownCountryCode); });
                rowPanelCnt++;
            } catch (Exception e) {
                Debug.Log ("DrawNext exception caught " + e);
            }
        }

        // Unlike the own-country row, a failed lookup here breaks the loop, so no countries after
        // the failing code are drawn.
        for(int i = 0; i < countryCodeList.Count; i++) {
            int otherCountryCode = countryCodeList[i];
            
            try{
                // The translation key is "cn-" plus the value stored in clan.clanCountries for
                // this numeric code.
                string countryName = Translation.GetText("cn-" + clan.clanCountries[otherCountryCode]);
                clone = GenerateVisualRow(activePanel, rowPanelCnt, 0);
                    clone.SetActive(true);
                cloneHitBox = GenerateHitboxRow(countryPanel, rowPanelCnt);
                    cloneHitBox.SetActive(true);
                clone.GetComponentInChildren<Text>().text = countryName;
                cloneHitBox.GetComponent<Button>().onClick.AddListener(()=> {
                    CountriesModalSelectionClick(searchForClub, create, countryName, otherCountryCode); });

                rowPanelCnt++;
            }
            catch (System.Exception e){
                Debug.Log("DrawNext exception caught " + e);
                break;
            }

            // i counts entries of countryCodeList, not drawn rows. With 25 codes the coroutine
            // waits 0.1 seconds after i = 9 and again after i = 19.
            if (i % 10 == 9) { // after drawing 10 rows, wait briefly to spread out loading
                yield return new WaitForSeconds(.1f);
            }
        }
    }

    //Created 05/05/2017 to dynamically display country list
    bool DrawNextCountryRow(GameObject modal, Transform countryPanel, GameObject rowPanel, bool searchForClub, bool create, int key) {
        // Returns false when the name lookup or row drawing throws (the exception is logged) and
        // true otherwise, so a caller can stop at the first code with no usable data.
        bool success = true;
        try { /// before making a row check that neccessary data is available - otherwiese we'l lget csharp errors
            string countryName = Translation.GetText("cn-" + clan.clanCountries[key]);
            int countryCode = key;
            DrawCountryRow(modal, countryPanel, rowPanel, searchForClub, create, countryCode, countryName);
        }  catch (Exception e) {
            Debug.Log ("DrawNext exception caught " + e);
            success = false;
        }
        return success;       
    }

    /// <summary>
    /// Draws one country row by cloning rowPanel straight into countryPanel, with no separate
    /// visual/hitbox pair, and wires the same selection handler as the coroutine rows.
    /// </summary>
    void DrawCountryRow(GameObject modal, Transform countryPanel, GameObject rowPanel, bool searchForClub, bool create, int countryCode, string countryName){
        GameObject clone = Instantiate(rowPanel);
        clone.SetActive(true);
        clone.transform.SetParent(countryPanel);
        // SetParent keeps the world transform by default, which can change the clone's local
        // scale, so it is reset to the template's.
        clone.transform.localScale = rowPanel.transform.localScale; 

        clone.GetComponentInChildren<Text>().text = countryName;
        clone.GetComponent<Button>().onClick.AddListener(()=> {CountriesModalSelectionClick(searchForClub, create, countryName, countryCode); });

    }

    /// <summary>
    /// searchForClub takes priority over create. When both are false the choice goes to the
    /// settings field. Each branch writes the country name to a label found by GameObject name and
    /// the code to one Clan field, then closes the modal.
    /// </summary>
    void CountriesModalSelectionClick(bool searchForClub, bool create, string countryName, int countryCode) {
        if(searchForClub) {
            // Search writes to the "Search-LocationBar" label, while create and settings both
            // write to "Club-LocationSelected" but store the code in different Clan fields.
            GameObject.Find("Search-LocationBar").GetComponentInChildren<Text>().text = countryName;
            clan.searchClanCountryCode = countryCode;
        } else if (create) {
            GameObject.Find("Club-LocationSelected").GetComponentInChildren<Text>().text = countryName;
            clan.createClanCountry = countryCode;
        } else {
            GameObject.Find("Club-LocationSelected").GetComponentInChildren<Text>().text = countryName;
            clan.settingsClanCountryCode = countryCode;
        }
        closeModal();
    }

	/// <summary>
	/// Lets the player pick a clan badge. The chosen sprite is shown on "Club-BadgeImage" and its
	/// array index is stored in the create or settings field of the Clan object.
	/// </summary>
	public void ShowClanBadgeModal(bool create) {
		GameObject modal = displayModal (GetModalPrefab(clanBadgeModal), Translation.GetText ("club-Badges"), 1, false, false);

        //show the scrollview gameobject - ModalContentsManager will populate it with contents 
        Transform panelTransform = modal.transform.Find("BottomPanel").transform.Find("ScrollView").transform.Find("BadgePanel");
        GameObject rowPanel = panelTransform.transform.Find ("RowHitBox").gameObject;

        // This local clan shadows the class's clan field and is looked up fresh from the "Clan"
        // GameObject.
        Clan clan = GameObject.Find ("Clan").GetComponent<Clan> ();

		Sprite[] badges = GameObject.Find ("MenuGlobals").GetComponent<ClanImageController> ().clanBadges;

        Transform innerBottomPanelTransform = modal.transform.Find("BottomPanel");
        GameObject innerBottomPanel = innerBottomPanelTransform.Find("ScrollView").gameObject;
        float offset = innerBottomPanel.GetComponent<RectTransform>().sizeDelta.y / 2;

        GameObject activePanel = modalContentManager.GetModalContents(3, offset);

        StartCoroutine(SetupModalScrollArea(activePanel, innerBottomPanel, 3));

        // Starts at index 1, so badges[0] gets no row, and row indices and stored badge IDs both
        // begin at 1. For example, with 6 sprites the rows are badges 1 to 5.
        for(int i = 1; i < badges.Length; ++i) {
			Sprite badge = badges [i];
			int badgeID = i;

            GameObject clone = GenerateVisualRow(activePanel, i, 0);
            GameObject hitbox = GenerateHitboxRow (panelTransform, i);

            clone.GetComponent<SpriteRenderer>().sprite = badge;
			hitbox.GetComponent<Button>().onClick.AddListener(() => { 
				// Copies the sprite from the tapped visual row, which is the same sprite as
				// badges[badgeID].
				GameObject.Find("Club-BadgeImage").GetComponent<SpriteRenderer>().sprite = clone.GetComponent<SpriteRenderer>().sprite;
				if( create ) {
					clan.createClanBadge = badgeID;
				} else {
					clan.settingsClanbadge = badgeID;
				}
				closeModal();
			});
		}

		rowPanel.SetActive (false); // disable template row
        activePanel.transform.Find("RowPanel").gameObject.SetActive(false);
	}

    /// <summary>
    /// Lets the player pick a home kit. It clones the "RowPanel" template straight into
    /// HomeKitPanel, without GenerateVisualRow or a hitbox, and each clone is its own button.
    /// </summary>
    public void ShowClanHomeKitModal(bool create) {
		GameObject modal = displayModal (GetModalPrefab(clanHomeKitModal), Translation.GetText("homekits"), 1, false, false);

		Transform panelTransform = modal.transform.Find ("BottomPanel").transform.Find ("ScrollView").transform.Find ("HomeKitPanel");
        GameObject rowPanel = panelTransform.transform.Find("RowPanel").gameObject;

        Clan clan = GameObject.Find ("Clan").GetComponent<Clan> ();

		// The bound is Length-1, so the last kit is never listed. With 5 kits, the rows are
		// indices 0 to 3, and each index is stored as the kit ID.
		for(int i = 0; i < clan.clanHomeKits.Length-1; ++i) {
			Sprite kit = clan.clanHomeKits [i];
			int kitID = i;

			// The template is still active at this point, so Instantiate yields active clones and
			// they need no SetActive call. The template is hidden only after the loop.
			GameObject clone = Instantiate(rowPanel);
			clone.GetComponent<Image>().sprite = kit;
			clone.transform.SetParent(panelTransform);
            clone.transform.localScale = rowPanel.transform.localScale;

            clone.GetComponent<Button>().onClick.AddListener(() => {
				// The shirt preview is a UI Image here, while the badge preview above is a
				// SpriteRenderer.
				GameObject.Find("Club-HomeShirtImage").GetComponent<Image>().sprite = clone.GetComponent<Image>().sprite;
				if( create ) {
					clan.createClanKit = kitID;
				} else {
					clan.settingsClankit = kitID;
				}
                closeModal();
			});
		}
        rowPanel.SetActive(false);
    }

	/// <summary>
	/// Shows the redeem-code entry form. The optional settingsModal button is also wired to close
	/// this modal, so leaving settings dismisses it too.
	/// </summary>
	public void showCDKeyModal(GameObject settingsModal = null) {
		GameManager gm = GameObject.Find ("GameManager").GetComponent<GameManager> ();
		GameObject modal = displayModal(GetModalPrefab(cdkeyModal), Translation.GetText("CodeKey-Modal-Title"), 2, false, false);

		Transform panelTransform = modal.transform.Find ("BottomPanel").transform;
        GameObject positiveButton = panelTransform.transform.Find("CdkeyEnterButton").gameObject;
		GameObject clearButton = panelTransform.transform.Find("CdkeyClearButton").gameObject;

        if (settingsModal != null) {
            // Unity's overloaded null check treats a destroyed modal as null, so this listener
            // does nothing once the modal has been closed another way.
            settingsModal.GetComponent<Button>().onClick.AddListener(() => { if(modal!=null) closeModal(); });
        }


        InputField enterdCode = panelTransform.transform.Find ("EnterKey").GetComponent<InputField>();
		Text PlaceHolder = modal.transform.Find ("BottomPanel/EnterKey/Placeholder").GetComponent<Text> ();
		PlaceHolder.text = Translation.GetText ("CodeKey-PlaceHolderBox-Text");
		clearButton.GetComponent<Button> ().GetComponentInChildren<Text> ().text = Translation.GetText ("CodeKey-Clear-Input");
		clearButton.GetComponent<Button> ().onClick.AddListener (() => {
			clearInputField (enterdCode);
		});
		positiveButton.GetComponent<Button> ().GetComponentInChildren<Text> ().text = Translation.GetText ("CodeKey-Enter-Input");
		// The input text is read when the button is clicked, not when the listener is added, and
		// it is passed to settings.ClaimRedeemCode without any local checks.
		positiveButton.GetComponent<Button> ().onClick.AddListener (() => {settings.ClaimRedeemCode(enterdCode.text); 
		});
	}

	/// <summary>
	/// Selects the field first so it keeps input focus, then empties it.
	/// </summary>
	void clearInputField(InputField inputfield){
		inputfield.Select ();
		inputfield.text = string.Empty;
	}

    /// <summary>
    /// Shows the name-change form. Which texts and controls appear depends on
    /// clubData.changeNameCounter, and on tutorialWins while the tutorial is running.
    /// </summary>
    public void ShowChangeNameModal(GameObject settingsModal=null) {
        GameManager gm = GameObject.Find("GameManager").GetComponent<GameManager>();

        GameObject modal = displayModal(GetModalPrefab(changeNameModal), Translation.GetText("settings-change-name"), 2, false, false);
        
        Transform panelTransform = modal.transform.Find ("BottomPanel").transform;
		GameObject positiveButton = panelTransform.Find ("ChangeNameButton").gameObject;

         if(settingsModal != null) {
            settingsModal.GetComponent<Button>().onClick.AddListener(() => { if(modal!=null) closeModal(); });
        }


        InputField changeNameInput = panelTransform.transform.Find ("ChangeNameInput").GetComponent<InputField>();

        // closing this modal at this point is very important to the failure of the tutorial, make sure to disable it from here
        if (gm.gameData.clubData.tutorialWins == 1 && gm.gameData.clubData.changeNameCounter == 0) {
            modal.transform.Find("TopPanel").transform.Find("ModalTopPanel").Find("CloseButton").gameObject.SetActive(false);
        }

        // A counter of 0 means the first naming, so the title, prompt, info bar colour and an
        // empty placeholder replace the "change name" wording.
        if (gm.gameData.clubData.changeNameCounter == 0) {
            modal.transform.Find("TopPanel").transform.Find("ModalTopPanel").Find("TitleText").GetComponent<Text>().text = Translation.GetText("settings-what-name");
            modal.transform.Find("BottomPanel").transform.Find("ChangeNameInfoBar").Find("ChangeNameInfoText").GetComponent<Text>().text = Translation.GetText("settings-pick-name");
            modal.transform.Find("BottomPanel").transform.Find("ChangeNameInfoBar").GetComponent<SpriteRenderer>().color = Util.HexToColour("52BF58");
            modal.transform.Find("BottomPanel").transform.Find("ChangeNameInput").Find("Placeholder").GetComponent<Text>().text = "".ToString ();
        } else {
            modal.transform.Find("BottomPanel").transform.Find("ChangeNameInfoBar").GetComponentInChildren<Text>().text = Translation.GetText("change-name-heading");
        }

        positiveButton.GetComponent<Button>().GetComponentInChildren<Text>().text = Translation.GetText("string-continue");

        // Two changes are allowed. A counter of 0 or 1 keeps the form working, while 2 or more
        // hides the input, info bar and button and shows the "changed too many times" message.
        if (gm.gameData.clubData.changeNameCounter < 2) {
            positiveButton.GetComponent<Button>().onClick.AddListener(() => {settings.ChangeNameRequest(changeNameInput.text); });

            modal.transform.Find("BottomPanel").Find("ChangeName-CantChange").gameObject.SetActive(false);
        } else {
            changeNameInput.gameObject.SetActive(false);
            modal.transform.Find("BottomPanel").Find("ChangeNameInfoBar").gameObject.SetActive(false);
            modal.transform.Find("BottomPanel").Find("ChangeName-CantChange").gameObject.SetActive(true);
            modal.transform.Find("BottomPanel").Find("ChangeName-CantChange").GetComponentInChildren<Text>().text = Translation.GetText("changed-name-too-many-times");
            positiveButton.gameObject.SetActive(false);
        }

        // Moves the modal 110 units up in local space.
        modal.transform.localPosition = new Vector3(0, 110, 0);
    }

    /// <summary>
    /// The modal is given an empty title because the card inside it carries its own title, message
    /// and button text.
    /// </summary>
    public void showNoCreditsModal(string title, string message, string buttontext) {
        GameObject modal = displayModal(GetModalPrefab(noCreditsModal), string.Empty, 1, false, false);

        modal.transform.Find("CardTemplate-Background").Find("MessageTitle").GetComponent<Text>().text = title;
        modal.transform.Find("CardTemplate-Background").Find("Message").GetComponent<Text>().text = message;
        modal.transform.Find("CardTemplate-Background").Find("Button").Find("ButtonText").GetComponent<Text>().text = buttontext;

        modal.transform.Find("CardTemplate-Background").Find("Button").GetComponent<Button>().onClick.AddListener(() => { 
            GameObject.Find("NavigationBarSlide").GetComponent<MainMenuNavBar>().SelectTab(0, -2, true); // go to the home tab
            closeAllModals();
        });
    }

    /// <summary>
    /// Returns true only if the new-players modal stays open. The first entry of playerChangesData
    /// must have a ViewedDate later than clubData.date, displayPlayerChanges must still be set and
    /// the club level must be at least 3. At least one change must also have a PlayerDataID above
    /// 0.
    /// </summary>
    public bool showNewPlayersModal() {
        bool showModal = false;

        bool showGen1NewPlayersPage = false;
        bool showGen1CardChangePage = false;
        bool showLegacyCardChangePage = false;
        bool playerDisplayed = false;

        // Get the GM
        gm = GameObject.Find("GameManager").GetComponent<GameManager>();

        // Only element 0 decides whether anything is new, so the array is expected to be non-empty
        // and its first entry to carry the relevant ViewedDate.
        PlayerChangesData pcd = gm.gameData.playerChangesData[0];
        if (pcd.ViewedDate > gm.gameData.clubData.date && gm.displayPlayerChanges) {
            showNewPlayerModal = true;
            // displayPlayerChanges is cleared and the viewed date recorded before the level check,
            // so a club below level 3 also loses this chance to see the modal.
            gm.displayPlayerChanges = false; // the wards only get the option to view this dialog once
            SetViewedNewPlayerDate();

            // Only show new player modal if we have outfit 3
            if (gm.gameData.clubData.level >= 3) {
                
                showModal = true;
                // The last argument differs from the other pickers, which all pass false here.
                GameObject activePlayerModal = this.displayModal(GetModalPrefab(newPlayersModal), string.Empty, 1, false, true);

                // Don't allow closure of this modal
                GameObject.Find("ModalPanel(Clone)").GetComponent<Button>().interactable = false;

                // Keep track of the current modal instance for later usage
                newFeaturesModalInstance = activePlayerModal;

                // Clear the title text as we'll set that based on what we're showing
                activePlayerModal.transform.Find("Background").Find("MessageTitle").GetComponent<Text>().text = string.Empty;

                // Loop through all the player changes data
                int newPlayerCount = 1;
                // Slot counters start at 1 because they form GameObject names such as
                // "NewPlayer1". They advance even for hidden entries, so every change uses up one
                // slot.
                int newPlayerRow = 1;

                int changedCardCount = 1;
                int changedCardRow = 1;

                int upgradedCardCount = 1;

                // Each change is routed by ChangeType: 1 is a new player, 2 a card change and 3 a
                // legacy upgrade. Any other value is skipped without using up a slot.
                for (int x = 0; x < gm.gameData.playerChangesData.Length; x++) {
                    PlayerChangesData playerChangeData = gm.gameData.playerChangesData[x];
                    int viewedDate = playerChangeData.ViewedDate;
                    int changeType = playerChangeData.ChangeType; // 1 = new player, 2 = card change, 3 = legacy upgrade
                    int playerDataId = playerChangeData.PlayerDataID;
                    bool playerUpgraded = false;
                    if (playerChangeData.IsUpgrade == 1) {
                        playerUpgraded = true;
                    }

                    // Only display the player if he has a player data id above 0
                    if (playerDataId > 0) {
                        playerDisplayed = true;
                    } else {
                        playerDisplayed = false;
                    }

                    switch (changeType) {
                        case 1: // New Player
                            UnityEngine.Debug.Log("A New Player " + x + "has been created");
                            // Draw the player details onto the screen
                            this.drawNewPlayerDetails(playerDataId, newPlayerCount, newPlayerRow, activePlayerModal, playerDisplayed);
                            if (playerDisplayed) {
                                showGen1NewPlayersPage = true;
                            }
                            // Only the first two new players share row 1. Row becomes 2 after
                            // player 2 and never changes again, so player 5 is NewPlayer5 on row
                            // 2.
                            if (newPlayerCount == 2) {
                                newPlayerRow = newPlayerRow + 1;
                            }
                            newPlayerCount = newPlayerCount + 1;
                            break;

                        case 2: // Card Change

                            UnityEngine.Debug.Log("A Card " + x + "has been changed");
                            this.drawChangeCardDetails(playerDataId, changedCardCount, changedCardRow, activePlayerModal, playerDisplayed, playerUpgraded);
                            if (playerDisplayed) {
                                showGen1CardChangePage = true;
                            }

                            // Card changes go three to a row. Counts 1 to 3 use row 1, 4 to 6 row
                            // 2, and from 7 on row 3.
                            if (changedCardCount == 3 || changedCardCount == 6) {
                                changedCardRow = changedCardRow + 1;
                            }
                            changedCardCount = changedCardCount + 1;

                            break;
                        case 3: // Legacy Upgrade

                            UnityEngine.Debug.Log("A New Player " + x + "has been created Legendary? or w/e");
                            // Draw the player details onto the screen
                            this.drawLegacyPlayerDetails(playerDataId, upgradedCardCount, activePlayerModal, playerDisplayed);
                            if (playerDisplayed) {
                                showLegacyCardChangePage = true;
                            }

                            upgradedCardCount = upgradedCardCount + 1;
                            break;
                    }
                }

                //If no players are changed, hide the modal.
                if (!showLegacyCardChangePage && !showGen1CardChangePage && !showGen1NewPlayersPage) {
                    this.closeModal();
                    showModal = false;
                    return showModal;
                }

                // Pages are queued in the fixed order 1, 2, 3, and maxFeaturePages grows with
                // each. Both are fields that this method adds to without resetting.
                if(showGen1NewPlayersPage) {
                    panelsToMake.Add(1);
                    maxFeaturePages++;
                }

                if(showGen1CardChangePage) {
                    panelsToMake.Add(2);
                    maxFeaturePages++;
                }

                if (showLegacyCardChangePage) {
                    panelsToMake.Add(3);
                    maxFeaturePages++;
                }

                //ensure panelsToMake is populated before display panel has run
                if(panelsToMake.Count > 0) {
                    // The first queued page is shown at once. The button listener below then moves
                    // through panelsToMake using the newFeaturesPage field.
                    DisplayNewFeaturesPage(panelsToMake[0]);
                }

                // Show the OK button
                activePlayerModal.transform.Find("Background").Find("Button").Find("ButtonText").GetComponent<Text>().text = Translation.GetText("string-continue");
                activePlayerModal.transform.Find("Background").Find("Button").GetComponent<Button>().onClick.AddListener(() => {
                    // When newFeaturesPage reaches maxFeaturePages, every modal closes. Otherwise
                    // the page at that index is shown and the index moves forward by one.
                    if(newFeaturesPage == maxFeaturePages) {
                        closeAllModals();
                    } else {
                        DisplayNewFeaturesPage(panelsToMake[newFeaturesPage]);
                        newFeaturesPage++;
                    }
                });
            }
        }
        return showModal;
    }

    /// <summary>
    /// Shows the panel named "Panel" plus the page number and hides every other queued panel. It
    /// then sets the title, and for page 3 shows the extra description only when the saved language
    /// is "English".
    /// </summary>
    private void DisplayNewFeaturesPage(int page) {
        for(int i = 0; i < panelsToMake.Count; i++) {
            bool show = panelsToMake[i] == page ? true : false;
            Debug.Log (panelsToMake [i]);
            newFeaturesModalInstance.transform.Find("Background/Panel" + (panelsToMake[i])).gameObject.SetActive(show);
        }

        GameObject panel3Desc = newFeaturesModalInstance.transform.Find("Background/Panel3Desc").gameObject; //Populated in English-language Legacy Card Upgrade panel
        // Panel3Desc is hidden on each call, so it stays visible only while page 3 is shown in
        // English.
        panel3Desc.SetActive(false);

        switch (page) {
            case 1: //new player panel
                newFeaturesModalInstance.transform.Find("Background").Find("Title").GetComponent<Text>().text = Translation.GetText("new-players");
                break;
            case 2: //player changes panel
                newFeaturesModalInstance.transform.Find("Background").Find("Title").GetComponent<Text>().text = Translation.GetText("player-changes");
                break;
            case 3: //player cards legacy update panel
                newFeaturesModalInstance.transform.Find("Background").Find("Title").GetComponent<Text>().text = Translation.GetText("card-upgrade-legacy");
                if(Translation.GetSavedLanguage()=="English") {
                    panel3Desc.SetActive(true);
                    panel3Desc.GetComponent<Text>().text = Translation.GetText("legacy-description");
                }
                
                break;
        }
    }

    /// <summary>
    /// Fills slot "LegacyPlayer" plus PlayerNum on Panel3 with a summary card for the matching
    /// player, or hides the slot when Display is false.
    /// </summary>
    public void drawLegacyPlayerDetails(int PlayerDataID, int PlayerNum, GameObject activePlayerModal, bool Display) {

        // Default to the first player card
        PlayerData playerData = gm.gameData.allPlayerData[0];

        GameObject newCard = activePlayerModal.transform.Find("Background").Find("Panel3").Find("LegacyPlayer" + PlayerNum).gameObject;

        if (Display) {
            // Find the player that was changed
            for (int i = 0; i < gm.gameData.allPlayerData.Length; i++) {
                if (gm.gameData.allPlayerData[i].playerDataID == PlayerDataID) {
                    playerData = gm.gameData.allPlayerData[i];
                    break;
                }
            }

            // The false argument places the card in the slot's local space. Centred anchors with a
            // zero anchored position then put it in the middle of the slot.
            GameObject card = GameObject.Instantiate(GetModalPrefab(smallCardTemplate), newCard.transform, false);
            RectTransform cardTransform = card.transform.GetComponent<RectTransform>();
            cardTransform.anchorMin = new Vector2(.5f, .5f); 
            cardTransform.anchorMax = new Vector2(.5f, .5f);
            cardTransform.anchoredPosition = new Vector2(0f, 0f);
            card.GetComponent<PlayerCard>().PlayerData = playerData;
            card.GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.SummaryCard, false);
            // Both sprite layers are moved to the "Modal" sorting layer so the card draws together
            // with the modal.
            card.transform.Find("CardTemplate-Background").GetComponent<SpriteRenderer>().sortingLayerName = "Modal";
            card.transform.Find("CardTemplate-Image").GetComponent<SpriteRenderer>().sortingLayerName = "Modal";
            card.transform.Find("SmallTopPanel").gameObject.SetActive(false);
        } else {
            // Hide it if we're not displaying the player
            newCard.SetActive(false);
        }
    }

    /// <summary>
    /// Fills slot "NewPlayer" plus PlayerNum inside row "Panel" plus RowNum plus "Hori" of Panel1.
    /// For example, the third new player goes to Panel2Hori/NewPlayer3. It adds a "new card" badge
    /// and the arena level name to the card.
    /// </summary>
    public void drawNewPlayerDetails(int PlayerDataID, int PlayerNum, int RowNum, GameObject activePlayerModal, bool Display) {

        // Default to the first player card
        PlayerData playerData = gm.gameData.allPlayerData[0];

        GameObject newCard = activePlayerModal.transform.Find("Background").Find("Panel1").Find("Panel" + RowNum + "Hori").Find("NewPlayer" + PlayerNum).gameObject;
     
        if (Display) {
            // Find the player that was changed
            for (int i = 0; i < gm.gameData.allPlayerData.Length; i++) {
                if (gm.gameData.allPlayerData[i].playerDataID == PlayerDataID) {
                    playerData = gm.gameData.allPlayerData[i];
                    break;
                }
            }

            // This uses the same card setup as drawLegacyPlayerDetails, plus the NewCard badge and
            // the arena text below.
            GameObject card = GameObject.Instantiate(GetModalPrefab(smallCardTemplate), newCard.transform, false);
            RectTransform cardTransform = card.transform.GetComponent<RectTransform>();
            cardTransform.anchorMin = new Vector2(.5f, .5f); 
            cardTransform.anchorMax = new Vector2(.5f, .5f);
            cardTransform.anchoredPosition = new Vector2(0f, 0f);
            card.GetComponent<PlayerCard>().PlayerData = playerData;
            card.GetComponent<PlayerCard>().FillPlayerCard(PlayerCardType.SummaryCard, false);
            card.transform.Find("CardTemplate-Background").GetComponent<SpriteRenderer>().sortingLayerName = "Modal";
            card.transform.Find("CardTemplate-Image").GetComponent<SpriteRenderer>().sortingLayerName = "Modal";
            card.transform.Find("SmallTopPanel").gameObject.SetActive(false);
            card.transform.Find("NewCard").gameObject.SetActive(true);
            card.transform.Find("NewCard").Find("NewCardText").GetComponent<Text>().text = Translation.GetText("new-card").ToUpper();
            // The arena level text belongs to the slot, not the card, and is named with
            // Util.GetArenaLevelName from the player's arenaLevel.
            newCard.transform.Find("ArenaLevelText").GetComponent<Text>().text = Util.GetArenaLevelName(playerData.arenaLevel);
        } else {
            // Hide it if we're not displaying the player
            newCard.SetActive(false);
        }
    }

}
