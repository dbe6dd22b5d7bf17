/// <summary>
/// One side's squad for a match: who is available, the line-up and the team instructions,
/// taken from the fixture.
/// </summary>
public class cSquad {
    /// <summary>
    /// Team instructions. mentality 1-5 (3 neutral), tempoid 1-3, pressingid 1 (near own goal
    /// only), 2 (own half) or other (everywhere), passingstyleid 1 short to 4 long,
    /// attackingstyle 2 both flanks, 3 left, 4 right, 5 middle.
    /// </summary>
    public class cInstructions {
        public int formationid;
        public int mentality;
        public int tempoid;
        public int pressingid;
        public int passingstyleid;
        public int attackingstyle;
        public int playmaker;
        public int targetman;
    }

    public int numStart = 5;
    public int totalPlayers;
    /// <summary>The team position of each playerNum, 0 on the bench.</summary>
    public int[] currentLineUp;
    public cInstructions currentInst;
    SeFixtureInfo.SeFixtureInfoTeamData teamInfo;

    public cSquad(SeFixtureInfo.SeFixtureInfoTeamData teamInfo) {
        this.teamInfo = teamInfo;
        this.totalPlayers = teamInfo.players.Length - 1;
        this.currentLineUp = new int[teamInfo.players.Length];
        for (int i = 1; i <= this.totalPlayers && i <= this.numStart; i++) {
            this.currentLineUp [i] = i;
        }
        this.currentInst = new cInstructions {
            formationid = teamInfo.formationID,
            mentality = teamInfo.mentality,
            tempoid = teamInfo.tempoid,
            pressingid = teamInfo.pressingid,
            passingstyleid = teamInfo.passingstyleid,
            attackingstyle = teamInfo.attackingstyle
        };
    }

    public bool isAvailable(int playerNum) {
        return playerNum < this.teamInfo.players.Length && this.teamInfo.players [playerNum] != null;
    }

    public cInstructions getCurrentInst() {
        return this.currentInst;
    }

    /// <summary>
    /// The player coming on takes the line-up slot of the one going off.
    /// </summary>
    public void substitute(int playerOn, int playerOff) {
        this.currentLineUp [playerOn] = this.currentLineUp [playerOff];
        this.currentLineUp [playerOff] = 0;
    }
}
