using System.Collections.Generic;
using UnityEngine;


[System.Serializable]
public class FAQData
{
    /// <summary>
    /// The lists start empty, so a new object has zero entries instead of null lists.
    /// </summary>
    public List<string> catTitle = new List<string>();
    public List<int> catCnt = new List<int>();

    public List<string> title = new List<string>();
    public List<string> answer = new List<string>();
}

/// <summary>
/// FAQDataDownload is a class that holds the data makeup of our get FAQ message.
/// </summary>
public class FAQDataDownload
{
    public FAQData faqData;
}
