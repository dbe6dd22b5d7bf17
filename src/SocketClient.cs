/*
 * Keeps a TCP connection open to a game server whose address is read from PlayerPrefs. It sends
 * text frames marked by tag prefixes and passes each message the server pushes to the clan, game
 * manager and tournament objects. InitialiseSocket must run first: it stores the references and
 * calls SetupSocket, which replaces the socket and starts a connect, a polling coroutine and a
 * heartbeat coroutine. Socket callbacks run off the main thread, so their work is queued in
 * executeOnMainThread and run in Update. The polling coroutine reads until the end tag, splits the
 * text into messages for ResponseDataHandler, and on a lost connection queues SetupSocket, which
 * starts the cycle again.
 */
using UnityEngine;
using System.Collections;
using System.Net;
using System.Net.Sockets;
using System;
using System.Text;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Linq;
using SimpleJSON;
using Facebook.Unity;

public class SocketClient : MonoBehaviour
{
    // Socket
    private byte[] buffer = new byte[4096];
    private Socket socket; // the actual socket
    private IPEndPoint endPoint;
    /// <summary>
    /// Filled by ConnectCallback on a socket thread and by PollCoroutine, drained by Update; the
    /// concurrent queue lets the callback thread enqueue without a lock.
    /// </summary>
    private readonly ConcurrentQueue<Action> executeOnMainThread = new ConcurrentQueue<Action>();

    // Script Helpers / References
    private GameManager gm;
    private Clan clan;
    /// <summary>
    /// Actions run after each successful connect, including every reconnect; registering a key
    /// twice keeps only the latest action.
    /// </summary>
    private Dictionary<string, Action> initializedCallbacks = new Dictionary<string, Action>();

    // SocketClient variables
    private bool initialised = false;
    /// <summary>
    /// Seconds between heartbeats; SetupSocket reuses it when reconnecting, and
    /// ChangeHeartbeatInterval only restarts the loop when a new value differs from it.
    /// </summary>
    private float currentHeartbeatInterval;
    /// <summary>
    /// Compared in SendHeartbeat so that two heartbeats are never sent within 2 seconds of each
    /// other.
    /// </summary>
    private DateTime lastHeartbeatSent;

    // Delimiters
    private const string END_STREAM_DELIMITER = "<END>";
    /// <summary>
    /// A heartbeat frame is this tag followed by the clan id as text.
    /// </summary>
    private const string HEARTBEAT_DELIMITER = "<H>";
    /// <summary>
    /// Prefix for every JSON command built by SendCommandToSocket.
    /// </summary>
    private const string COMMAND_DELIMITER = "<cmd>";
    /// <summary>
    /// Prefix of the session-id frame; SendData logs only this tag for any frame that starts with
    /// it, and a successful ack of it triggers SendOnlineState(true).
    /// </summary>
    private const string SESSION_DELIMITER = "<sid>";

    // Coroutines
    private IEnumerator connectSocketCoroutine;
    /// <summary>
    /// Handles of the running coroutines, kept so each restart method can stop the old instance
    /// first; without this every SetupSocket would add another heartbeat and poll loop.
    /// </summary>
    private IEnumerator startHeartbeatsCoroutine;
    private IEnumerator pollCoroutine;

    private void Awake()
    {
        // Keeps this component and its coroutines alive across scene loads, so the connection
        // outlives the scene that set it up.
        DontDestroyOnLoad(transform.gameObject);
    }

    void Update()
    {
        // Dequeue things

        Action action;
        // Runs the queued actions in arrival order on the main thread, where Unity objects and the
        // game manager can be used.
        while (executeOnMainThread.TryDequeue(out action))
        {
            // Take the queued values, remove from queue and invoke them on the Unity/main thread
            action.Invoke();
        }
    }

    #region Setup / Destroy

    /// <summary>
    /// Must be called before any send, since the send and heartbeat paths read gm and clan; calling
    /// it again closes the old socket and reconnects.
    /// </summary>
    public void InitialiseSocket(GameManager gameManager, Clan clan, float heartbeatInterval = 10.0f)
    {
        Debug.Log("InitialiseSocket");
        // Prepare/setup socket communications on load of Main scene (if not already done)
        this.gm = gameManager;
        this.clan = clan;

        // With MinValue the first heartbeat always passes the 2-second check.
        lastHeartbeatSent = DateTime.MinValue; // Instead of making nullable

        // SetupSocket does nothing until this flag is set.
        initialised = true;
        currentHeartbeatInterval = heartbeatInterval;
        SetupSocket();
    }

    /// <summary>
    /// Replaces an existing action for the key rather than throwing, as Dictionary.Add would for a
    /// duplicate.
    /// </summary>
    public void RegisterInitializedCallback(string key, Action action)
    {
        if (initializedCallbacks.ContainsKey(key))
        {
            initializedCallbacks[key] = action;
        } else
        {
            initializedCallbacks.Add(key, action);
        }
    }

    /// <summary>
    /// An unknown key is ignored.
    /// </summary>
    public void DeregisterInitializedCallback(string key)
    {
        if (initializedCallbacks.ContainsKey(key))
        {
            initializedCallbacks.Remove(key);
        }
    }

    /// <summary>
    /// Builds the whole connection anew and is also the reconnect path queued by PollCoroutine; the
    /// order is close old socket, create new one, start connect, start polling, restart heartbeats.
    /// </summary>
    private void SetupSocket()
    {
        Debug.Log("------------SetupSocket()-----------");

        if (initialised)
        {
            // The stored string must parse as an IP address, otherwise IPAddress.Parse throws and
            // no new socket is made; the port is fixed at 1337.
            endPoint = new IPEndPoint(IPAddress.Parse(PlayerPrefs.GetString("ASDFLKJASFD2321-S06zkasf22", "0.0.0.0")), 1337);

            if (socket != null)
            {
                // Closing the previous socket ends its pending operations; their callbacks may
                // then throw on the disposed socket, which they catch and log.
                socket.Close();
            }

            // IPv4 TCP stream socket.
            socket = new Socket(AddressFamily.InterNetwork, SocketType.Stream, ProtocolType.Tcp);

            // Polling starts while the connect may still be pending; PollCoroutine waits 2 seconds
            // before it checks Connected.
            ConnectSocket();
            Poll();

            StartHeartbeatsLoop(currentHeartbeatInterval);
        }
    }

    private void ConnectSocket()
    {
        // Kill it trying to connect if its already running!
        if (connectSocketCoroutine != null)
        {
            StopCoroutine(connectSocketCoroutine);
        }

        connectSocketCoroutine = ConnectSocketCoroutine(endPoint);
        StartCoroutine(connectSocketCoroutine);
    }

    private IEnumerator ConnectSocketCoroutine(IPEndPoint ep)
    {
        // BeginConnect returns at once and ConnectCallback runs later on another thread with this
        // socket as its state, so it completes the socket that started the connect even if the
        // field was replaced; the coroutine ends after one frame without waiting for the result.
        socket.BeginConnect(ep, new AsyncCallback(ConnectCallback), socket);

        yield return null;
    }

    private void ConnectCallback(IAsyncResult result)
    {
        // Error may be invoked when using socket later: "Cannot access a disposed object" - when socket is closed, e.g invoking .EndConnect() on the socket later 
        try
        {
            // Uses the socket from the async state, not the field, which SetupSocket may have
            // replaced meanwhile.
            Socket socket = (Socket)result.AsyncState;

            // Throws if the connect failed or the socket was closed; then nothing is queued and
            // the failure is only logged, leaving PollCoroutine to notice the socket is not
            // connected and retry.
            socket.EndConnect(result);

            Debug.Log("ConnectCallback() SUCCESS!!!!!!!");

            // Queued because this callback runs off the main thread; on the main thread the friend
            // list goes first, then the registered callbacks, then the clan data request.
            executeOnMainThread.Enqueue(() =>
            {
                // Send Friend list as soon as connected
                SendFriendList();

                // Notify anything that would like to know socket just inited
                FireInitializedCallbacks();

                clan.GetUsersClanData();
            });


            // Get clan messages on load now
        }
        catch (Exception e)
        {
            Debug.Log("ConnectCallback() exception: " + e);
        }
    }

    /// <summary>
    /// Callbacks must not register or deregister keys while this runs, since changing a Dictionary
    /// during foreach throws.
    /// </summary>
    private void FireInitializedCallbacks()
    {
        if (initializedCallbacks != null)
        {
            foreach (KeyValuePair<string, Action> pair in initializedCallbacks)
            {
                pair.Value.Invoke();
            }
        }
    }

    /// <summary>
    /// Called at the end of PollCoroutine when the read loop stops.
    /// </summary>
    private void CloseSocket()
    {
        StartCoroutine(DisconnectSocket());
    }

    private IEnumerator DisconnectSocket()
    {
        // Passing true lets the socket be reused after disconnect; DisconnectCallback completes
        // the call.
        socket.BeginDisconnect(true, new AsyncCallback(DisconnectCallback), socket);

        yield return null;
    }

    private void DisconnectCallback(IAsyncResult ar)
    {
        try
        {
            Socket s = (Socket)ar.AsyncState;
            // Errors from ending the disconnect are only logged.
            s.EndDisconnect(ar);

            Debug.Log("Socket disconnected");
        }
        catch (Exception e)
        {
            Debug.Log(e);
        }
    }

    #endregion Setup / Destroy

    #region Send

    /*
     *  Sends the given data to the connected socket, returns bool indicating the success of the send.
    */
    private bool SendData(string data)
    {
        // Returns true only when Send finished without an exception; false means not connected or
        // the send threw.
        bool result = false;

        // Never write the session id to the logs
        string logData = (data != null && data.StartsWith(SESSION_DELIMITER)) ? SESSION_DELIMITER : data;

        // Socket.Connected reflects the last operation, so a peer that has dropped can still read
        // as connected until a send or receive fails.
        if (socket != null && socket.Connected)
        {
            Debug.Log("SendData socket.connected = " + socket.Connected + ", data = " + logData);

            try
            {
                // Converts string to a series of bytes ready to send
                byte[] bytesSent = Encoding.UTF8.GetBytes(data);

                // Synchronous send on the caller's thread; the tag prefix is the only framing
                // added here.
                socket.Send(bytesSent);

                Util.DebugLog("Send() has just sent: " + logData);
                
                result = true;
            }
            catch (Exception)
            {
                Util.DebugLog("Send() exception, failed to send: " + logData);
            }
        }
        else
        {
            Util.DebugLog("SendData failed because socket is null or not connected, the data that couldn't be sent is: " + logData);
        }

        return result;
    }

    /*
        Append cmd delimiter and data to socket and give feedback to user if the command fails to be sent.
    */
    public void SendCommandToSocket(Dictionary<string, string> data)
    {
        // The frame is the command tag followed by the JSON of the dictionary; a failed send shows
        // the translated server error toast.
        string json = Util.FromDictionaryToJson(data);

        if (!SendData(COMMAND_DELIMITER + json)) { gm.ShowToast(Translation.GetText("error-server"), false); }
    }

    public void SendDisconnectionCommand()
    {
        // The offline state is sent as a command before the end-of-stream tag.
        SendOnlineState(false);

        SendData(END_STREAM_DELIMITER);
    }

    #endregion Send

    #region Receive

    /// <summary>
    /// Ignored while disconnected: for example, asking for 30 seconds while offline leaves the old
    /// interval, which the next SetupSocket then reuses.
    /// </summary>
    public void ChangeHeartbeatInterval(float intervalSeconds)
    {
        if (socket != null && socket.Connected && currentHeartbeatInterval != intervalSeconds)
        {
            currentHeartbeatInterval = intervalSeconds;
            StartHeartbeatsLoop(intervalSeconds);
        }
    }

    /// <summary>
    /// False when no socket has been created yet.
    /// </summary>
    public bool GetSocketConnected()
    {
        bool result = false;
        if(socket != null)
        {
            result = socket.Connected;
        }
        return result;
    }

    /// <summary>
    /// Stops any running heartbeat loop first, so only one loop sends at a time.
    /// </summary>
    private void StartHeartbeatsLoop(float intervalSeconds)
    {
        if (startHeartbeatsCoroutine != null)
        {
            StopCoroutine(startHeartbeatsCoroutine);
        }

        startHeartbeatsCoroutine = StartHeartbeatsLoopCoroutine(intervalSeconds);
        StartCoroutine(startHeartbeatsCoroutine);
    }
    
    /// <summary>
    /// Sends immediately, then once per interval until stopped; with 10 seconds it calls
    /// SendHeartbeat at about 0, 10, 20 seconds.
    /// </summary>
    private IEnumerator StartHeartbeatsLoopCoroutine(float intervalSeconds)
    {
        while (true){
            SendHeartbeat();

            yield return new WaitForSeconds(intervalSeconds);
        }
    }

    /*
        Sends a heartbeat if the last heartbeat was sent over 2 seconds ago - this should drastically reduce spam. 
        As long as the heartbeat function is not spammed, this check won't be triggered.
        However in the future we need to stop the heartbeat when we drop out of any services (e.g regional leagues)
    */
    private void SendHeartbeat()
    {
        // Skips the heartbeat when 2 seconds or less have passed since the last one, or when game
        // data is not loaded yet; this also absorbs the extra call PollCoroutine makes before
        // sending the session id.
        if (((DateTime.Now - lastHeartbeatSent).TotalSeconds) > 2 && gm.gameData != null)
        {
            // Send the full HEARTBEAT_DELIMITER because otherwise the server has overly complex logic to see if it /is/ a hearbeat or is preceeding some JSON
            SendData(HEARTBEAT_DELIMITER + gm.gameData.clanData.clanID.ToString());

            // Recorded even if SendData returned false, so a failed heartbeat still starts a new
            // 2-second window.
            lastHeartbeatSent = DateTime.Now;
        } 
    }

    /// <summary>
    /// Status is sent as "1" or "0"; reads clan and club data from gm.gameData, so these must be
    /// loaded.
    /// </summary>
    public void SendOnlineState(bool online, string action = "online"){
        Dictionary<string, string> playerOnline = new Dictionary<string, string>();
        playerOnline.Add("postaction", action);
        playerOnline.Add("status", Convert.ToInt32(online).ToString());
        playerOnline.Add("clanId", gm.gameData.clanData.clanID.ToString());
        playerOnline.Add("clubName", gm.gameData.clubData.clubName);

        SendCommandToSocket(playerOnline);
    }

    public void SendFriendList()
    {
        // If friendsList hasn't been set at game load, server database will take care of it. 
        if (gm.gameData.friendsList.Count() > 0)
        {
            // Duplicate customer IDs are dropped before joining, e.g. IDs 5, 7, 5 become "5,7".
            List<int> friendsList = gm.gameData.friendsList.Select(c => c.CustomerID).Distinct().ToList();
            string friendsListCSV = string.Join(",", friendsList.Select(x => x.ToString()).ToArray());

            Dictionary<string, string> playerFriendList = new Dictionary<string, string>();
            playerFriendList.Add("postaction", "friendList");
            playerFriendList.Add("friendList", friendsListCSV);

            SendCommandToSocket(playerFriendList);
        }
    }

    /// <summary>
    /// Stops any earlier poll loop so only one coroutine reads from the socket.
    /// </summary>
    private void Poll()
    {
        if (pollCoroutine != null)
        {
            StopCoroutine(pollCoroutine);
        }

        pollCoroutine = PollCoroutine();
        StartCoroutine(pollCoroutine);
    }

    private IEnumerator PollCoroutine()
    {
        // Gives the connect started alongside this coroutine 2 seconds to finish.
        yield return new WaitForSeconds(2.0f);

        // Still not connected: wait 10 more seconds, then queue a full SetupSocket, which starts a
        // new poll; attempts thus repeat about every 12 seconds, and this path ends without
        // CloseSocket.
        if (!socket.Connected)
        {
            yield return new WaitForSeconds(10.0f);

            executeOnMainThread.Enqueue(() =>
            {
                SetupSocket();
            });
            yield break;
        }

        // If up supply the session id
        if (PlayerPrefs.HasKey("ASDFLKJASFD2321-O1000zk"))
        {
            // Heartbeat first, then the session id; the server's ack of the session frame later
            // leads ResponseDataHandler to send the online state.
            SendHeartbeat();

            string sessionString = SESSION_DELIMITER + PlayerPrefs.GetString("ASDFLKJASFD2321-O1000zk");
            SendData(sessionString);
        } else {
            Debug.Log ("Poll() NO sessionID to send up.");
        }

        while (true)
        {
            // Checks every 0.1 seconds; Poll with 1000 microseconds waits up to 1 ms and is true
            // when data is readable or the peer has closed or reset.
            yield return new WaitForSeconds(0.1f);

            // Socket poll() method return true if socket is connect, there is data available, or EOF found
            if (socket.Poll(1000, SelectMode.SelectRead) && socket.Connected)
            {
                string response = string.Empty;
                string respSegment = string.Empty;
                int bytesReceived = 0;

                // Keep reading while the socket is connected
                while (socket.Connected)
                {
                    try
                    {
                        // Receive blocks until at least one byte arrives, returns 0 when the peer
                        // has closed, and throws on a socket error; this coroutine runs on the
                        // main thread.
                        bytesReceived = socket.Receive(buffer, 0, buffer.Length, SocketFlags.None);
                        // Receive() Returns  The number of bytes received. If no data is available for reading, the Receive method will return 0.
                        respSegment = System.Text.Encoding.UTF8.GetString(buffer, 0, bytesReceived);
                        // Chunks accumulate, with a 0.1-second wait between reads, until the text
                        // ends with the end tag, a read returns 0, a read throws, or the socket
                        // disconnects.
                        response += respSegment;

                        Debug.Log("While loop read data: " + respSegment + "bytesReceived: " + bytesReceived);

                        // Signifies end of data stream from socket - be careful with string length checking, output on newline. Clean string before doing these checks.
                        if (response.EndsWith(END_STREAM_DELIMITER))
                        {
                            // remove the end delimiter at the end of the response
                            response = response.Substring(0, response.Length - (END_STREAM_DELIMITER.Length));
                            // Only the trailing tag is removed; earlier tags remain between
                            // messages that arrived together and are split on below.
                            break;
                        }

                        // A zero-byte read means the peer closed; the check below then reconnects.
                        if (bytesReceived == 0)
                        {
                            Debug.Log("-*-*-*-**-*--*--*--*--*-*No bytes received and therefore going to break out.");
                            break;
                        }

                    }
                    catch (Exception e)
                    {
                        Debug.Log("Poll() while loop exception: " + e);
                        Debug.Log("Poll() socket.connected = " + socket.Connected);
                        // After an exception bytesReceived keeps the count from the last
                        // successful read.
                        break;
                    }
                    yield return new WaitForSeconds(0.1f); // trialling 0.1 seconds / poll
                }
                              
                // Example: "A<END>B<END>" becomes "A<END>B" and splits into "A" and "B"; any other
                // outcome queues a reconnect and leaves the loop.
                if (bytesReceived > 0 && response.Length > 0 && socket.Connected)
                {
                    foreach (string message in response.Split(new string[] { END_STREAM_DELIMITER }, StringSplitOptions.RemoveEmptyEntries))
                    {
                        ResponseDataHandler(message);
                    }
                } else {
                    Debug.Log("Received ZERO bytes, attempting SetupSocket()");
                    executeOnMainThread.Enqueue(() =>
                    {
                        SetupSocket();
                    });
                    break;
                }
            }

            if (!socket.Connected)
            {
                Debug.Log ("Poll() We have lost the connection, attempting SetupSocket()");
                executeOnMainThread.Enqueue(() =>
                {
                    SetupSocket();
                });
                break;
            }
        }

        // Reached only through the breaks above; it runs in the same frame, before the queued
        // SetupSocket, so it starts disconnecting the old socket.
        CloseSocket();
    }

    /// <summary>
    /// Each message is a JSON object: an Error field only removes the loading screen; otherwise
    /// every MessageObj entry is dispatched on its Action, and SentActivities is then checked to
    /// decide whether clan messages must be refetched.
    /// </summary>
    private void ResponseDataHandler(string data)
    {
        try
        {
            // incorporating websocket methods, this not will never be not null. 
            // remove when they find a better way to call unity native methods from a js external variable
            if (clan == null)
                clan = GameObject.Find("Clan").GetComponent<Clan>();

            JSONNode rootNode = JSON.Parse(data);
            string action = string.Empty;

            // A missing Error key casts to null in SimpleJSON, so only a present Error field takes
            // this branch.
            if ((string)rootNode["Error"] != null)
            {
                gm.RemoveLoadingActionScreen();
            } else
            {
                // One element expected, but just in case
                JSONArray resultsArray = rootNode["MessageObj"].AsArray;

                foreach (JSONNode messageObj in resultsArray)
                {
                    action = (string)messageObj["Action"];

                    Debug.Log ("action: " + action);

                    // ToString gives the node's JSON text, so a string DataPush keeps its quotes;
                    // handlers receive JSON text.
                    string dataPush = messageObj["DataPush"].ToString(); // Comes as a string

                    bool stateCustomer = messageObj["StateCustomer"].AsBool;

                    switch (action)
                    {
                        // Can be verbs or 'ack' actions

                        case "promoteClanMember":
                        // Promote and demote share one handler call with the flag set to true.
                        case "demoteClanMember":
                            {
                                clan.PushedClanMessageHandler(dataPush, true);
                                break;
                            }
                        case "sendClanMessage":
                            {
                                Debug.Log("doing sendClanMessage");
                                clan.PushedClanMessageHandler(dataPush);
                                Debug.Log("done sendClanMessage");
                                break;
                            }
                        case "createFriendlyMessage":
                            {
                                Debug.Log("doing createFriendlyMessage");
                                clan.PushedClanMessageHandler(dataPush);
                                Debug.Log("done createFriendlyMessage");
                                break;
                            }
                        case "acceptClanInvite":
                            {
                                clan.JoinClanDataHandler(dataPush, stateCustomer, true);
                                break;
                            }
                        // Handled the same way as acceptClanInvite.
                        case "acceptClanTagInvite":
                            {
                                clan.JoinClanDataHandler(dataPush, stateCustomer, true);
                                break;
                            }
                        case "joinClan":
                            {
                                clan.JoinClanDataHandler(dataPush, stateCustomer);
                                break;
                            }
                        case "leaveClan":
                            {
                                clan.LeaveClanDataHandler(dataPush, stateCustomer);
                                break;
                            }
                        case "kickClanMember":
                            {
                                clan.PushedClanKickMessageUpdatedHandler(dataPush);
                                break;
                            }
                        case "deleteFriendlyMessages":
                            {
                                Debug.Log("doing deleteFriendlyMessages");
                                clan.PushedClanFriendlyMessageDeletedHandler(dataPush);
                                Debug.Log("done deleteFriendlyMessages");
                                break;
                            }
                        case "startedFriendlyMessage":
                        case "completeFriendlyMessage":
                            {
                                // The friendly message is removed before the pushed version is
                                // handled.
                                clan.DeleteFriendlyMessageHandler(dataPush);
                                clan.PushedClanMessageHandler(dataPush);
                                break;
                            }
                        case "sendPlayerDonation":
                            {
                                clan.sendPlayerDonationCallBack(dataPush, stateCustomer);
                                break;
                            }
                        case "sharefixture":
                            {
                                clan.ShareFixtureMessageHandler(dataPush, stateCustomer);
                                break;
                            }
                        case "removeMessage":
                            {
                                Debug.Log("doing removeMessage");
                                clan.DestroyMessageObject(dataPush);
                                Debug.Log("done removeMessage");
                                break;
                            }
                        case "replayViewed":
                            {
                                clan.FixtureViewedCallback(dataPush);
                                break;
                            }
                        case "sendPlayerRequestMessage":
                            {
                                clan.SendPlayerRequestDataHandler(dataPush, stateCustomer);
                                break;
                            }
                        case "acceptFriendRequest":
                            {
                                clan.FriendAcceptDataHandler(dataPush);
                                break;
                            }
                        case "friendRequest":
                            {
                                clan.FriendInviteDataHandler(dataPush);
                                break;
                            }
                        case "clanInvite":
                            {
                                clan.ClanInviteDataHandler(dataPush);
                                break;
                            }
                        case "rewardFacebookInviters":
                            {
                                // Run reward inviters code, go through backend stuff, then send personalised PlayCenter websocket thing to 
                                clan.RewardFacebookInvitersDataHandler(dataPush);
                                break;
                            }
                        case "creditsUpdate":
                            {
                                int credits = 0;

                                Util.DebugLog("creditsUpdate dataPush = " + dataPush);
                                // Uses Value, the raw text, because the ToString form above would
                                // include JSON quotes; a result of 0 or less, including a failed
                                // parse, is logged and ignored.
                                int.TryParse(messageObj["DataPush"].Value, out credits);

                                if (credits > 0)
                                {
                                    Util.DebugLog("Updating credits to " + credits);
                                    gm.UpdateCredits(credits);
                                } else
                                {
                                    Util.DebugLog("Failed to parse: " + credits);
                                }

                                break;
                            }
                        case "friendList":
                        // Replies to the friend-list command and to online-state updates go to the
                        // same handler.
                        case "online":
                            {
                                Util.DebugLog("In online case");
                                clan.OnlineCustomersInClanHandler(dataPush, stateCustomer);
                                break;
                            }
                        case "directFriendly":
                            {
                                gm.DirectFriendlyHandler(dataPush);
                                break;
                            }
                        case "cancelDirectFriendly":
                            {
                                gm.CancelDirectFriendlyHandler(dataPush);
                                break;
                            }
                        case "rejectDirectFriendly":
                            {
                                gm.RejectDirectFriendlyHandler(dataPush);
                                break;
                            }
                        default:
                            {
                                // Unmatched actions are acks; an ack whose Instruction is the
                                // session tag with Success true means the session frame was
                                // accepted, which triggers SendOnlineState(true).
                                Debug.Log("In the default case instruction : " + (string)messageObj["Instruction"] + ", success: " + messageObj["Success"].AsBool.ToString());

                                // It was a hearbeat or send online state
                                if (messageObj["Instruction"].Value == SESSION_DELIMITER && messageObj["Success"].AsBool)
                                {
                                    Debug.Log("And now in the if block");
                                    SendOnlineState(true);
                                }
                                break;
                            }
                    }

                    // After for each case, pass to tournaments class
                    if(Tournaments.instance != null)
                    {
                        // Every entry, whatever the switch did, is also passed to Tournaments when
                        // an instance exists.
                        Tournaments.instance.HandleSocketAction(action, dataPush);
                    }
                }
            }
            // Non MessageObj related now

            // Only really want to update clanMessages if this account is actually currently in a clan, could be not connected to a clan
            bool clanMessagesHaveMessage = false;
            // SentActivities holds clan message IDs: a positive ID is a message the local list
            // should have, a negative ID marks a deletion of the ID with the sign removed.
            bool clanMessagesHaveDeleted = false;

            int deleteCheckWithNegativeValues = 0;

            // A missing key compares equal to null in SimpleJSON, so this block runs only when
            // SentActivities is present.
            if (rootNode["SentActivities"] != null)
            {
                JSONArray resultsArray2 = rootNode["SentActivities"].AsArray;
                bool activityStartedOrExpired = false;
                foreach (JSONNode thisID in resultsArray2)
                {
                    // Example with local IDs 10 and 11: [10] changes nothing; [12] is not found,
                    // so clan data is refetched; [-11] finds 11 and refetches; with no local
                    // messages only a positive ID triggers.
                    int clanMsgID = thisID.AsInt;
                    clanMessagesHaveMessage = false;

                    // Go through my clan messages, check if its one i dont already have
                    for (int j = gm.gameData.clanData.clanMessages.Count - 1; j >= 0; j--)
                    {
                        // Just passing in a one -ve could pass the cond we arent looking for
                        if (clanMsgID > 0)
                        {
                            if (gm.gameData.clanData.clanMessages[j].clanMessageID == clanMsgID)
                            {
                                clanMessagesHaveMessage = true;
                                break;
                            }
                        }

                        // We have a -ve and are looking for a delete
                        else
                        {
                            // An ID of 0 also takes this branch and matches a local message with
                            // ID 0.
                            deleteCheckWithNegativeValues = clanMsgID * -1;
                            if (gm.gameData.clanData.clanMessages[j].clanMessageID == deleteCheckWithNegativeValues)
                            {
                                clanMessagesHaveDeleted = true;
                                break;
                            }
                        }
                    }

                    // sanity check that its some other ID!!
                    if (!clanMessagesHaveMessage && clanMsgID > 0)
                    {
                        // The first positive ID missing locally is enough, so the scan stops.
                        activityStartedOrExpired = true;
                        break;
                    }

                    if (clanMessagesHaveDeleted)
                    {
                        activityStartedOrExpired = true;
                        break;
                    }
                }
                if (activityStartedOrExpired)
                {
                    // Sets the clan's disableBounce flag before refetching clan data, then asks
                    // the server to refresh clan messages.
                    clan.disableBounce = true;
                    clan.GetUsersClanData();

                    Dictionary<string, string> refreshClanMessageObj = new Dictionary<string, string>();
                    refreshClanMessageObj.Add("postaction", "refreshClanMessage");
                    SendCommandToSocket(refreshClanMessageObj);
                }
            }
        }
        catch (Exception e)
        {
            // An error in one message is only logged; the other split messages are still handled
            // by their own calls.
            Debug.Log("ResponseDataHandler(), exception in processing JSON data most likely, ex: " + e);
        }
    }

    #endregion Receive
}
