using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Each support message. 
/// </summary>
[System.Serializable]
public class SupportMessage  {
	public bool isCust;
	public string message;
    public int timestamp;
}

/// <summary>
/// The whole ticket data with all messages and ticketId.
/// </summary>
[System.Serializable]
public class TicketData
{
    public int debug;
    public int ticketID;
    public int lastMessageTime;
    public int status;
    /// <summary>
    /// Starts empty, so a newly created ticket has a message list that can be iterated without a
    /// null check.
    /// </summary>
    public List<SupportMessage> messages = new List<SupportMessage>();
}

/// <summary>
/// Initial support data is given when we request support.
/// </summary>
[System.Serializable]
public class InitialSupportData
{
    public TicketData ticketData;
}
