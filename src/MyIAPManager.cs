/*
 * Registers nine consumable credit and special-offer products with Unity IAP and keeps the store
 * controller once initialisation succeeds. It writes localized prices into the shop UI and turns
 * each delivered purchase receipt into a call to GameManager.buyCoins. The constructor starts
 * initialisation, and Unity IAP later calls OnInitialized, ProcessPurchase and OnPurchaseFailed on
 * this object. DrawShopPrices and OnPurchaseClicked both rely on the controller that OnInitialized
 * stores, and clicks and failures are reported to Unity Analytics and AppsFlyer.
 */
using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text.RegularExpressions;
using SimpleJSON;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Analytics;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;

public class MyIAPManager : IStoreListener
{
	/// <summary>
	/// Null until OnInitialized runs; every price lookup and purchase goes through it.
	/// </summary>
	private IStoreController controller;
	private IExtensionProvider extensions;
	private bool isInitialised = false;

	public MyIAPManager()
	{
		var builder = ConfigurationBuilder.Instance (StandardPurchasingModule.Instance ());

		// Each product uses the same ID string on Google Play, Mac App Store and Amazon, so one ID
		// identifies it on all three stores and in the shop UI.
		builder.AddProduct ("credits_fistful", ProductType.Consumable, new IDs () {
			{"credits_fistful", GooglePlay.Name },
			{"credits_fistful", MacAppStore.Name },
			{"credits_fistful", AmazonApps.Name }
		});

		builder.AddProduct ("credits_wallet", ProductType.Consumable, new IDs () {
			{"credits_wallet", GooglePlay.Name },
			{"credits_wallet", MacAppStore.Name },
			{"credits_wallet", AmazonApps.Name }
		});

		builder.AddProduct ("credits_stack", ProductType.Consumable, new IDs () {
			{"credits_stack", GooglePlay.Name },
			{"credits_stack", MacAppStore.Name },
			{"credits_stack", AmazonApps.Name }
		});

		builder.AddProduct ("credits_briefcase", ProductType.Consumable, new IDs () {
			{"credits_briefcase", GooglePlay.Name },
			{"credits_briefcase", MacAppStore.Name },
			{"credits_briefcase", AmazonApps.Name }
		});

		builder.AddProduct ("credits_vault", ProductType.Consumable, new IDs () {
			{"credits_vault", GooglePlay.Name },
			{"credits_vault", MacAppStore.Name },
			{"credits_vault", AmazonApps.Name }
		});

		builder.AddProduct ("credits_mountain", ProductType.Consumable, new IDs () {
			{"credits_mountain", GooglePlay.Name },
			{"credits_mountain", MacAppStore.Name },
			{"credits_mountain", AmazonApps.Name }
		});

		builder.AddProduct ("special_offer_1", ProductType.Consumable, new IDs () {
			{"special_offer_1", GooglePlay.Name },
			{"special_offer_1", MacAppStore.Name },
			{"special_offer_1", AmazonApps.Name }
		});

		builder.AddProduct ("special_offer_2", ProductType.Consumable, new IDs () {
			{"special_offer_2", GooglePlay.Name },
			{"special_offer_2", MacAppStore.Name },
			{"special_offer_2", AmazonApps.Name }
		});

		builder.AddProduct ("special_offer_3", ProductType.Consumable, new IDs () {
			{"special_offer_3", GooglePlay.Name },
			{"special_offer_3", MacAppStore.Name },
			{"special_offer_3", AmazonApps.Name }
		});

		// Initialisation is asynchronous: the constructor returns before the store answers, so
		// IsInitialised stays false until OnInitialized is called back.
		UnityPurchasing.Initialize (this, builder);
	}

	public bool IsInitialised
	{
		get
		{
			return isInitialised;
		}
	}

	public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
	{
		this.controller = controller;
		this.extensions = extensions;
		this.isInitialised = true;
	}

	/// <summary>
	/// Does nothing before initialisation. Special offers get only a price, written under
	/// ShopSpecialOffer/PriceImage in the parent of CoinsBuySection; every other product needs a
	/// child of CoinsBuySection named exactly as its product ID.
	/// </summary>
	public void DrawShopPrices()
	{
		if (controller != null) {
			// The hierarchy is walked by object name; if any of these objects is renamed, Find
			// returns null and the chained calls throw.
			Transform tcontrolsButtons = GameObject.Find ("GameCanvas").transform.
				Find ("ScreenScroller").
				Find ("ShopScreenScroll").
				Find ("ScrollView").
				Find ("Viewport").
				Find ("Content").
				Find ("CoinsBuySection");

			foreach (var item in controller.products.all) {
				Util.DebugLog ("productid"+item.definition.id);
				Util.DebugLog (item.metadata.localizedTitle);
				Util.DebugLog (item.metadata.localizedDescription);
				Util.DebugLog (item.metadata.localizedPriceString);

				if (item.definition.id == "special_offer_1") {
					tcontrolsButtons.parent.Find ("ShopSpecialOffer").
						Find ("PriceImage").
						Find ("special_offer_1").
						GetComponent<Text> ().text = item.metadata.localizedPriceString;
				} else if (item.definition.id == "special_offer_2") {
					tcontrolsButtons.parent.Find ("ShopSpecialOffer").
						Find ("PriceImage").
						Find ("special_offer_2").
						GetComponent<Text> ().text = item.metadata.localizedPriceString;
				} else if (item.definition.id == "special_offer_3") {
					tcontrolsButtons.parent.Find ("ShopSpecialOffer").
						Find ("PriceImage").
						Find ("special_offer_3").
						GetComponent<Text> ().text = item.metadata.localizedPriceString;
				} else {
					// For example, credits_stack fills CoinsBuySection/credits_stack/TitleText
					// with the localized description and its PriceText with the localized price.
					Transform titem = tcontrolsButtons.Find (item.definition.id);
					titem.Find ("TitleText").
					    GetComponent<Text> ().text = item.metadata.localizedDescription;
					titem.Find ("PriceText").
					    GetComponent<Text> ().text = item.metadata.localizedPriceString;
				}
			}
		}
	}

	public void OnInitializeFailed(InitializationFailureReason error)
	{

	}

	/// <summary>
	/// Every path, including a receipt that fails to parse, returns Complete, so Unity IAP treats
	/// the transaction as finished.
	/// </summary>
	public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
	{
		try{
			Debug.Log ("********IAP, receipt: " + e.purchasedProduct.receipt + "***********");

			JSONNode rec = JSON.Parse (e.purchasedProduct.receipt);
			// SimpleJSON's ToString gives the value in JSON form, quoted and escaped, so it is
			// unescaped and its outer quotes trimmed before it is parsed again.
			string payload = rec["Payload"].ToString();
			payload = Regex.Unescape(payload);
			payload = payload.Trim(new char[] {'"'});
			JSONNode payloadnode =  JSON.Parse (payload);

			Debug.Log ("platform type: " + PlatformType.IOS);
		
			//AMAZON
			if (PlatformType.Android.Equals(PlatformType.Amazon)) {
				// This branch passes the payload's receipt ID and user ID to buyCoins.
				string receiptId = payloadnode["receiptId"].Value;
				string userId = payloadnode["userId"].Value;
		
				Debug.Log ("********IAP, purchaseToken/receiptId: " + receiptId + " and userId: "+userId+"***********"); 

				// GameManager is found by object name; if it is missing, the exception ends up in
				// the catch below.
				var gm = GameObject.Find ("GameManager").GetComponent <GameManager>();

				//Pass the buy information to GameManager
				gm.buyCoins(e.purchasedProduct, receiptId, userId);

				return PurchaseProcessingResult.Complete;
			}
			//APPLE
			else if(PlatformType.Android.Equals(PlatformType.IOS)){	  

				// This branch parses the full receipt again and passes its raw Payload string as
				// the purchase token, with no user ID.
				JSONNode reciept = JSON.Parse (e.purchasedProduct.receipt);
				string transactionID = (string)reciept["TransactionID"];
				string purchaseToken = (string)reciept["Payload"];

				Debug.Log ("********IAP, purchaseToken/receiptId: " + purchaseToken + " and transactionID: "+transactionID+"***********"); 

				var gm = GameObject.Find ("GameManager").GetComponent <GameManager>();

				//Pass the buy information to GameManager
				gm.buyCoins(e.purchasedProduct, purchaseToken, null);

				return PurchaseProcessingResult.Complete;
			}		
			//ANDROID
			else {
				// The payload wraps a nested json string that also comes back quoted, so it is
				// trimmed and parsed before purchaseToken is read and trimmed the same way.
				string json = payloadnode["json"].ToString();
				json = json.Trim(new char[] {'"'});
				JSONNode jsonnode =  JSON.Parse (json);
				string purchaseToken = jsonnode["purchaseToken"].ToString();
				purchaseToken = purchaseToken.Trim(new char[] {'"'});
				Debug.Log ("*******IAP other: " + purchaseToken);
			
				var gm = GameObject.Find ("GameManager").GetComponent <GameManager>();

				//Pass the buy information to GameManager
				gm.buyCoins(e.purchasedProduct, purchaseToken, null);

				return PurchaseProcessingResult.Complete;
			}
		} catch (Exception ex) {
			Debug.Log ("ProcessPurchase exception: " + ex.ToString ());

			Analytics.CustomEvent("OnPurchaseFailed", new Dictionary<string, object>{
				{"ProductId", e.purchasedProduct.definition.id},
				{"Reason", "The product receipt could not be parsed.  Receipt: " + e.purchasedProduct.receipt}
			});

			AppsFlyer.trackRichEvent ("OnPurchaseFailed", new Dictionary<string, string>{
				{"ProductId", e.purchasedProduct.definition.id},
				{"Reason", "The product receipt could not be parsed.  Receipt: " + e.purchasedProduct.receipt}
			});
		}

		return PurchaseProcessingResult.Complete;
	}

	public void OnPurchaseFailed(Product i, PurchaseFailureReason p)
	{
		Analytics.CustomEvent("OnPurchaseFailed", new Dictionary<string, object>{
			{"ProductId", i.definition.id},
			{"Reason", p.ToString()}
		});

		AppsFlyer.trackRichEvent ("OnPurchaseFailed", new Dictionary<string, string>{
			{"ProductId", i.definition.id},
			{"Reason", p.ToString()}
		});
	}

	/// <summary>
	/// Records the click, then starts the purchase; the outcome arrives later through
	/// ProcessPurchase or OnPurchaseFailed.
	/// </summary>
	public void OnPurchaseClicked(string productId)
	{
		Analytics.CustomEvent("OnPurchaseClicked", new Dictionary<string, object>{
				{"ProductId", productId}
		});

		AppsFlyer.trackRichEvent ("OnPurchaseClicked", new Dictionary<string, string>{
			{"ProductId", productId}
		});

		// controller is null until OnInitialized has run, so this throws if the store has not
		// finished initialising.
		controller.InitiatePurchase(productId);
	}
}
