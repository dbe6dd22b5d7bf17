using SimpleJSON;
using Xunit;

// The server's replies as the client's code reads them (login, socket pushes, purchase receipts).
public class SimpleJSONTests
{
    [Fact]
    public void MissingKeysNumbersAndStringsReadAsTheClientExpects()
    {
        JSONNode reply = JSON.Parse("{\"CustomerData\":{\"CustomerID\":42,\"FacebookID\":null},\"MessageObj\":[{\"Action\":\"creditsUpdate\",\"DataPush\":150,\"StateCustomer\":true}],\"Payload\":\"{\\\"a\\\":1}\"}");

        // Presence decides login and push handling: a missing key or null compares equal to null.
        Assert.True(reply["CustomerData"] != null);
        Assert.True(reply["SessionID"] == null);
        Assert.Null((string)reply["Error"]);
        Assert.Null((string)reply["CustomerData"]["FacebookID"]);
        Assert.Equal("42", (string)reply["CustomerData"]["CustomerID"]);
        Assert.Empty(reply["SentActivities"].AsArray);

        // A pushed number stays unquoted, so creditsUpdate can parse it; a string keeps JSON's quotes.
        JSONNode push = reply["MessageObj"][0];
        Assert.Equal("150", push["DataPush"].ToString());
        Assert.True(push["StateCustomer"].AsBool);
        Assert.Equal("\"{\\\"a\\\":1}\"", reply["Payload"].ToString());
    }
}
