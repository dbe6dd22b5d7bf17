/*
 * Drives the help screen. LoadFAQ opens the screen on the FAQ panel and asks for the FAQ. The top
 * panel's support button and the send button post to the server, and each reply redraws the
 * support panel. Every request goes through Post, which sends the action name and an optional
 * message. Every reply rebuilds its text from scratch, so no partial text is kept between calls.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Core
{
    /// <summary>
    /// The help screen (OverlayCanvas/HelpScreen(Clone)): the questions and answers of the FAQ,
    /// fetched with "getfaq", under their category titles; and the customer's support ticket,
    /// asked for with "requestsupport" (its messages are read then, so the support badge goes),
    /// to which "sendsupportmessage" adds the customer's message.
    /// </summary>
    public class HelpController : MonoBehaviour
    {
        /// <summary>
        /// Looks the screen up by its path under OverlayCanvas on every call, so the help screen
        /// must already be instantiated there.
        /// </summary>
        public static HelpController Instance()
        {
            return GameObject.Find("OverlayCanvas").transform.Find("HelpScreen(Clone)").GetComponent<HelpController>();
        }

        void Awake()
        {
            // Closing only hides the screen; its panels and text stay as they were until the next
            // LoadFAQ or support reply.
            transform.Find("TopPanel/CloseButton").GetComponent<Button>().onClick.AddListener(() => gameObject.SetActive(false));
            transform.Find("TopPanel/SupportButton").GetComponent<Button>().onClick.AddListener(() => Post("requestsupport", DrawSupport));
            transform.Find("SupportPanel/SendButton").GetComponent<Button>().onClick.AddListener(SendSupportMessage);
        }

        public void LoadFAQ()
        {
            gameObject.SetActive(true);
            transform.Find("FAQPanel").gameObject.SetActive(true);
            transform.Find("SupportPanel").gameObject.SetActive(false);
            GameManager.Instance().UpdateSupportNotificationImage(transform.Find("TopPanel"));
            Post("getfaq", DrawFAQ);
        }

        void Post(string postaction, AjaxRequestWWWCallback callback, string message = null)
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>() { { "postaction", postaction } };
            // Only a null message is left out; an empty string from an empty input field is still
            // sent.
            if (message != null)
            {
                parameters.Add("message", message);
            }
            // Each request adds its own AjaxRequest component, so requests that overlap never
            // share one.
            gameObject.AddComponent<AjaxRequest>().Post(parameters, callback);
        }

        void DrawFAQ(UnityWebRequest response)
        {
            FAQData faq = JsonUtility.FromJson<FAQDataDownload>(response.downloadHandler.text).faqData;
            string text = string.Empty;
            int question = 0;
            // catCnt says how many entries of title and answer belong to each category, in order,
            // so question runs on across categories: with catCnt [2, 3], entries 0 and 1 fall
            // under the first title and entries 2 to 4 under the second.
            for (int category = 0; category < faq.catTitle.Count; category++)
            {
                text += faq.catTitle[category] + "\n";
                for (int i = 0; i < faq.catCnt[category]; i++, question++)
                {
                    text += faq.title[question] + "\n" + faq.answer[question] + "\n";
                }
            }
            transform.Find("FAQPanel/FAQText").GetComponent<Text>().text = text;
        }

        void SendSupportMessage()
        {
            InputField input = transform.Find("SupportPanel/SupportInput").GetComponent<InputField>();
            Post("sendsupportmessage", DrawSupport, input.text);
            // The field is emptied as soon as the request is sent, without waiting for the reply.
            input.text = string.Empty;
        }

        // The ticket's messages, the customer's under the club's name; once shown they are read.
        void DrawSupport(UnityWebRequest response)
        {
            TicketData ticket = JsonUtility.FromJson<InitialSupportData>(response.downloadHandler.text).ticketData;
            string text = string.Empty;
            foreach (SupportMessage message in ticket.messages)
            {
                text += (message.isCust ? GameManager.Instance().gameData.clubData.clubName : Translation.GetText("settings-help-support")) + ": " + message.message + "\n";
            }
            // Both panels are switched here, so a reply to either support request brings the
            // support panel to the front.
            transform.Find("FAQPanel").gameObject.SetActive(false);
            transform.Find("SupportPanel").gameObject.SetActive(true);
            transform.Find("SupportPanel/SupportText").GetComponent<Text>().text = text;
            GameManager.Instance().ResetSupportNotificationCount();
        }
    }
}
