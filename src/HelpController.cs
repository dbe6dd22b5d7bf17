using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;

namespace Core
{
    /// <summary>
    /// The help screen (OverlayCanvas/HelpScreen(Clone)): the questions and answers of the FAQ,
    /// fetched with "getfaq", under their category titles.
    /// </summary>
    public class HelpController : MonoBehaviour
    {
        public static HelpController Instance()
        {
            return GameObject.Find("OverlayCanvas").transform.Find("HelpScreen(Clone)").GetComponent<HelpController>();
        }

        public void LoadFAQ()
        {
            gameObject.SetActive(true);
            transform.Find("TopPanel/CloseButton").GetComponent<Button>().onClick.AddListener(() => gameObject.SetActive(false));
            gameObject.AddComponent<AjaxRequest>().Post(new Dictionary<string, string>() { { "postaction", "getfaq" } }, DrawFAQ);
        }

        void DrawFAQ(UnityWebRequest response)
        {
            FAQData faq = JsonUtility.FromJson<FAQDataDownload>(response.downloadHandler.text).faqData;
            string text = string.Empty;
            int question = 0;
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
    }
}
