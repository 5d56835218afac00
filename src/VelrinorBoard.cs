/*
 * Talks to a remote leaderboard service through HTTP form posts and fills a LeaderboardScreen with
 * the rows that come back. Each public call checks initializedLeaderboard and deviceId and sets
 * shared static state such as the rank window. It then starts a coroutine that builds a JSON
 * request string, posts it as the single form field "request", waits for the reply and parses it
 * with JSONObject into the small data classes at the end. A reply counts only when data.code is
 * "0000", and any exception during parsing or UI updates is caught and dropped, so earlier state
 * and text stay in place. Start runs the device check first. Every fetch records the first and
 * last shown ranks in minPlayerIndex and maxPlayerIndex, and fetchNextScore pages from those two
 * values.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using UnityEngine;

/// <summary>
/// Awake keeps one instance alive across scene loads. Most fields are static, so they are shared by
/// every caller, while currentScore, leaderBoard, dailyRank and leaderboardScreen belong to the
/// instance that started the request.
/// </summary>
public class VelrinorBoard : MonoBehaviour
{
	/// <summary>
	/// Set only when a successful reply carries a profile userName or email. Until then
	/// SubmitScore, fetchScore and fetchNextScore rerun Start instead of sending anything.
	/// </summary>
	public static bool initializedLeaderboard ;
	public static string deviceId = string.Empty ;
	/// <summary>
	/// Rank of the first row currently shown, taken from the last successful fetch and reset to 0
	/// before each new one.
	/// </summary>
	public static int minPlayerIndex ;
	/// <summary>
	/// Rank of the last row currently shown. It is reset to -1 before a fetch and lowered by one
	/// when slot 4 is taken over by the player's own row.
	/// </summary>
	public static int maxPlayerIndex = -1 ;
	public static string Gameid = "YOUR_GAME_ID" ;
	public static string baseUrl = "http://server11.velrinor.example/velrinor";
	public static string EmailId = string.Empty ;
	public static string PlayerName = string.Empty;
	/// <summary>
	/// Ensures bestScore is pushed to the server at most once per run, from InitStart.
	/// </summary>
	public static bool sentHighScoreToServer ;
	/// <summary>
	/// maxrank and minrank are the inclusive rank window that fetchNextScore computes and
	/// startFetchNextScore sends as endingrank and startingrank.
	/// </summary>
	static public int maxrank = 5 ;
	static public int minrank ;
	/// <summary>
	/// Sent truncated to int, so 123.9 goes out as "123".
	/// </summary>
	public float currentScore;
	public static float bestScore;
	/// <summary>
	/// Zero-based board id. Requests send it plus one inside request_id, so board 0 produces Gameid
	/// followed by "1".
	/// </summary>
	public int leaderBoard;
	/// <summary>
	/// The player's rank text from the last score submit or first-page fetch, shown in slot 4 when
	/// the player is not among the returned rows.
	/// </summary>
	public string dailyRank = string.Empty;

	public LeaderboardScreen leaderboardScreen;


	/// <summary>
	/// Unity calls this on startup, and the public methods also call it again while the leaderboard
	/// is not initialized. Each call starts a new device-check request.
	/// </summary>
	void Start()
	{
		try {
			deviceId = SystemInfo.deviceUniqueIdentifier;
			Uri uri = new Uri( baseUrl + "/api/parse");	
			StartCoroutine(InitStart(uri.ToString()));
		} catch (Exception ) {
			// An empty deviceId makes every public method skip its network request, since they all
			// test for it first.
			deviceId = String.Empty;
		}
	}

	/// <summary>
	/// Checks the device with the server and adopts the stored profile name and first email. On the
	/// first success it also submits bestScore to board 0 without a screen.
	/// </summary>
	private IEnumerator InitStart(string myUri)
	{
		string osVersion = System.Environment.OSVersion.Version.ToString();
		// The JSON is built by concatenation, and deviceId is URL-escaped before it is inserted.
		string postData = "{\"timestamp\": \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid + "\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + (leaderBoard + 1) + "\", \"device_info\":{ \"os\":\"wp\", \"osversion\": \"" + osVersion + "\",\"model\":\"GT-I9300\", \"isemulator\": false, \"gameversion\": \"1.0\", \"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" }, \"request\": { \"type\": \"check device Id\" } }}";
		
		
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("request", postData);

		WWW www = new WWW (myUri, wwwForm);
		yield return www;
		string responseString = www.text;
		try {
			if (responseString != null) {
				JSONObject j = new JSONObject(responseString);
				responseDataClass responseData = new responseDataClass(j);
				if(responseData != null && responseData.data != null && responseData.data.code.Equals("0000"))
				{
					if(responseData.userprofile !=null && responseData.userprofile.userName!=null)
					{
						PlayerName = responseData.userprofile.userName;
							// Either a userName or a non-empty email list is enough to mark the
							// leaderboard initialized.
							initializedLeaderboard = true;							
					}
					if(responseData.userprofile !=null && responseData.userprofile.email!=null && responseData.userprofile.email.Length>0)
					{
						EmailId = responseData.userprofile.email.ElementAt(0);
							initializedLeaderboard = true;
					}
					// If neither profile field arrived, SubmitScore below restarts Start instead
					// of sending. The flag is still set, so the next InitStart does not submit
					// again.
					if(!sentHighScoreToServer)
					{
						currentScore = bestScore;
						SubmitScore(null,currentScore,0);						
						sentHighScoreToServer = true;
					}
				}
			}
		} catch ( Exception ) {
		}
	}

	/// <summary>
	/// Records the score, board and screen on the instance and resets the shown rank range before
	/// the coroutine posts the score. A null ldbScreen still sends the score, but the reply is not
	/// shown.
	/// </summary>
	public void SubmitScore( LeaderboardScreen ldbScreen, float score , int leaderboardId )
	{
		if(!initializedLeaderboard)
		{
			Start();
			return;
		}
		currentScore = score;
		leaderBoard = leaderboardId;
		leaderboardScreen = ldbScreen;
		if (deviceId != null && !deviceId.Equals (string.Empty)) {
			try
			{
				// Clears the page bounds so a failed reply leaves maxPlayerIndex at -1; a later
				// forward page then asks for ranks 0 to 4.
				maxPlayerIndex = -1 ;
				minPlayerIndex = 0;
				
				Uri uri = new Uri(baseUrl + "/sendscoreapi/parse");	
				StartCoroutine(startSubmitScore(uri.ToString()));
			}catch (Exception){ 
				
			}
		}
	}

	/// <summary>
	/// Sends "update and send score" and, when a screen is attached, writes the returned top rows
	/// into globalEntries by index. The screen therefore needs at least as many entries as rows,
	/// and at least five for the slot-4 fallback.
	/// </summary>
	private IEnumerator startSubmitScore (string myUri) 
	{ 
		string postData = "{\"timestamp\": \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid + "\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + (leaderBoard + 1) + "\",\"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" , \"request\": { \"type\": \"update and send score\", \"data\":{ \"score\":\"" + (int)currentScore + "\" } } }}";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("request", postData);
		
		WWW www = new WWW (myUri, wwwForm);
		yield return www;			
		string responseString = www.text;
		try {
			if (responseString != null) {
				// Renames the reply's keys to the ones ScoresDataClass reads: "5top24hrsPlayers"
				// becomes "top24hrsPlayers" and "24hrsrank" becomes "hrsrank".
				responseString = responseString.Replace("5top24hrsPlayers","top24hrsPlayers").Replace("24hrsrank","hrsrank");
				JSONObject j = new JSONObject(responseString);
				responseDataClass responseData = new responseDataClass(j);
				if(responseData != null && responseData.data != null && responseData.data.code.Equals("0000"))
				{
					// With no screen, the score has already been accepted, so the coroutine stops
					// here without touching UI or the page bounds.
					if(leaderboardScreen ==null)
						yield break;
					if(responseData.scores !=null && responseData.scores.top24hrsPlayers != null )
					{
						// Holds the row index whose userName equals PlayerName, or -1 if the
						// player is not among the rows.
						int meRankIndex = -1;
						for(int i=0;i<responseData.scores.top24hrsPlayers.Length;++i)
						{
							if(i==0)
							{
								// The first and last rows fix the page bounds later used by
								// fetchNextScore. For rows ranked 6 to 10, minPlayerIndex becomes
								// 6 and maxPlayerIndex becomes 10.
								minPlayerIndex = responseData.scores.top24hrsPlayers.ElementAt(0).rank;
							}
							if(i==(responseData.scores.top24hrsPlayers.Length-1))
							{
								maxPlayerIndex = responseData.scores.top24hrsPlayers.ElementAt(i).rank;							
							}
							leaderboardScreen.globalEntries[i].playerRank.text =  responseData.scores.top24hrsPlayers.ElementAt(i).rank.ToString() ;
							// The player's own row is labelled "Me" instead of the name, matched
							// by exact, case-sensitive comparison.
							if(PlayerName.Equals(responseData.scores.top24hrsPlayers.ElementAt(i).userName))
							{
								leaderboardScreen.globalEntries[i].playerName.text = "Me";
								meRankIndex = i;
							}else{
								leaderboardScreen.globalEntries[i].playerName.text = responseData.scores.top24hrsPlayers.ElementAt(i).userName;
							}
							leaderboardScreen.globalEntries[i].playerScore.text = responseData.scores.top24hrsPlayers.ElementAt(i).score;
						}
						// Every backslash is removed from both rank strings before they are
						// displayed.
						dailyRank = responseData.scores.hrsrank.Replace("\\",string.Empty);
						leaderboardScreen.rankText.text = ("Rank - " + responseData.scores.globalrank.Replace("\\",string.Empty));
						// When the player is not on the page, slot 4 is overwritten with the
						// player's rank and no score. The displaced row's rank is taken off
						// maxPlayerIndex, so ranks 1 to 5 make it 4 and the next forward page
						// starts at 5.
						if(meRankIndex == -1)
						{
							leaderboardScreen.globalEntries[4].playerRank.text = dailyRank;
							leaderboardScreen.globalEntries[4].playerName.text = "Me";
							leaderboardScreen.globalEntries[4].playerScore.text = string.Empty;
							maxPlayerIndex--;						
						}
					}
				}
			}
		} catch ( Exception ) {
		}
		
	}
	
	/// <summary>
	/// Same flow as SubmitScore, but nothing is submitted: the reply fills the screen with ranked
	/// rows.
	/// </summary>
	public void fetchScore( LeaderboardScreen ldbScreen, int leaderboardId)
	{
		if(!initializedLeaderboard)
		{
			Start();
			return;
		}
		leaderBoard = leaderboardId;
		leaderboardScreen = ldbScreen;
		if (deviceId != null && !deviceId.Equals (string.Empty)) {
			try
			{
				maxPlayerIndex = -1 ;
				minPlayerIndex = 0;
				
				Uri uri = new Uri(baseUrl + "/fetchScoreAndRankApi/parse");	
				StartCoroutine(startFetchScore(uri.ToString()));
			}catch (Exception){ 
				
			}
		}
	}
	
	private IEnumerator startFetchScore (string myUri) 
	{ 
		string postData = "{\"timestamp\": \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid + "\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + (leaderBoard + 1) + "\",\"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" , \"request\": { \"type\": \"fetch Scores And Ranks\" } }}";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("request", postData);
		
		WWW www = new WWW (myUri, wwwForm);
		yield return www;			
		string responseString = www.text;
		try {
			if (responseString != null) {
				// Maps this reply's keys onto the ones ScoresDataClass reads. "topRankedPlayers"
				// becomes "top24hrsPlayers" first, and then a key named "rankedPlayers" is read as
				// "scores".
				responseString = responseString.Replace("topRankedPlayers","top24hrsPlayers").Replace("24hrsrank","hrsrank").Replace("rankedPlayers","scores");
				JSONObject j = new JSONObject(responseString);
				responseDataClass responseData = new responseDataClass(j);
				if(responseData != null && responseData.data != null && responseData.data.code.Equals("0000"))
				{
					if(responseData.scores !=null && responseData.scores.top24hrsPlayers != null )
					{
						int meRankIndex = -1;
						for(int i=0;i<responseData.scores.top24hrsPlayers.Length;++i)
						{
							if(i==0)
							{
								minPlayerIndex = responseData.scores.top24hrsPlayers.ElementAt(0).rank;
							}
							if(i==(responseData.scores.top24hrsPlayers.Length-1))
							{
								maxPlayerIndex = responseData.scores.top24hrsPlayers.ElementAt(i).rank;								
							}
							leaderboardScreen.globalEntries[i].playerRank.text =  responseData.scores.top24hrsPlayers.ElementAt(i).rank.ToString() ;
							if(PlayerName.Equals(responseData.scores.top24hrsPlayers.ElementAt(i).userName))
							{
								leaderboardScreen.globalEntries[i].playerName.text = "Me";
								meRankIndex = i;
							}else{
								leaderboardScreen.globalEntries[i].playerName.text = responseData.scores.top24hrsPlayers.ElementAt(i).userName;
							}
							leaderboardScreen.globalEntries[i].playerScore.text = responseData.scores.top24hrsPlayers.ElementAt(i).score;
						}
						// Unlike the submit path, the player's row is put into slot 4 only when
						// the page starts at rank 1, and hrsrank is used without removing
						// backslashes.
						if(meRankIndex == -1 && minPlayerIndex == 1)
						{
							dailyRank = responseData.scores.hrsrank;
							leaderboardScreen.globalEntries[4].playerRank.text = dailyRank;
							leaderboardScreen.globalEntries[4].playerName.text = "Me";
							leaderboardScreen.globalEntries[4].playerScore.text = string.Empty;
							maxPlayerIndex--;						
						}
					}
				}
			}
		} catch ( Exception ) {
		}
		
	}
	
	/// <summary>
	/// Works out the next five-rank window from the current page bounds and requests it. After the
	/// ranks 6 to 10 page, forward asks for 11 to 15 and backward asks for 1 to 5.
	/// </summary>
	public void fetchNextScore( LeaderboardScreen ldbScreen,int leaderboardId, bool forwardRank)
	{
		if(!initializedLeaderboard)
		{
			Start();
			return;
		}
		leaderBoard = leaderboardId;
		leaderboardScreen = ldbScreen;
		if (deviceId != null && !deviceId.Equals (string.Empty)) {
			try
			{
				if(forwardRank)
				{
					minrank = maxPlayerIndex + 1 ;
					maxrank = maxPlayerIndex + 5 ;
				}else{
					// Backward paging is clamped to the first page. For minPlayerIndex 3 the raw
					// window is -2 to 2, which becomes 1 to 5.
					minrank = minPlayerIndex - 5;	
					maxrank = minPlayerIndex - 1;
					if(minrank < 1)
					{
						minrank = 1;
					}
					if(maxrank < 5)
					{
						maxrank = 5;
					}
				}				

				Uri uri = new Uri(baseUrl + "/fetchscoreapi/parse");	
				StartCoroutine(startFetchNextScore(uri.ToString()));
			}catch (Exception){ 
				
			}
		}
	}
	
	/// <summary>
	/// Requests the window minrank to maxrank with scope "24hrs" and reads the rows from the
	/// top-level rankedPlayers array rather than from scores.
	/// </summary>
	private IEnumerator startFetchNextScore (string myUri) 
	{ 		
		string postData = "{\"timestamp\": \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid + "\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + (leaderBoard + 1) + "\",\"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" , \"request\": { \"type\": \"fetch scores\", \"data\":{ \"scope\":\"24hrs\" , \"startingrank\":\"" + minrank + "\",\"endingrank\":\"" + maxrank  + "\"} } }}";
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("request", postData);
		
		WWW www = new WWW (myUri, wwwForm);
		yield return www;			
		string responseString = www.text;
		try {
			if (responseString != null) {
				JSONObject j = new JSONObject(responseString);
				responseDataClass responseData = new responseDataClass(j);
				if(responseData != null && responseData.data != null && responseData.data.code.Equals("0000"))
				{
					// An empty or missing array leaves rankedPlayers null, so the screen and the
					// page bounds keep their previous values.
					if(responseData.rankedPlayers != null )
					{
						int meRankIndex = -1;
						for(int i=0;i<responseData.rankedPlayers.Length;++i)
						{
							if(i==0)
							{
								minPlayerIndex = responseData.rankedPlayers.ElementAt(0).rank;
							}
							if(i==(responseData.rankedPlayers.Length-1))
							{
								maxPlayerIndex = responseData.rankedPlayers.ElementAt(i).rank;								
							}
							leaderboardScreen.globalEntries[i].playerRank.text =  responseData.rankedPlayers.ElementAt(i).rank.ToString() ;
							if(PlayerName.Equals(responseData.rankedPlayers.ElementAt(i).userName))
							{
								leaderboardScreen.globalEntries[i].playerName.text = "Me";
								meRankIndex = i;
							}else{
								leaderboardScreen.globalEntries[i].playerName.text = responseData.rankedPlayers.ElementAt(i).userName;
							}
							leaderboardScreen.globalEntries[i].playerScore.text = responseData.rankedPlayers.ElementAt(i).score;
						}
						// The slot-4 fallback reads hrsrank from scores. If the reply has no
						// scores object, the resulting exception is caught and slot 4 keeps the
						// fetched row.
						if(meRankIndex == -1 && minPlayerIndex == 1)
						{
							dailyRank = responseData.scores.hrsrank;
							leaderboardScreen.globalEntries[4].playerRank.text = dailyRank;
							leaderboardScreen.globalEntries[4].playerName.text = "Me";
							leaderboardScreen.globalEntries[4].playerScore.text = string.Empty;
							maxPlayerIndex--;						
						}
					}
				}
			}
		} catch ( Exception ) {
		}
		
	}

	/// <summary>
	/// Stores the new name and email in the static fields at once, before the server replies, and
	/// then posts them.
	/// </summary>
	public void updateNameEmailId(string name, string emailid )
	{
		if (deviceId != null && !deviceId.Equals (string.Empty)) {
			try
			{
				EmailId = emailid;
				PlayerName = name;
				Uri uri = new Uri(baseUrl + "/updateuserapi/parse");	
				StartCoroutine(startUpdateName(uri.ToString()));
			}catch (Exception){ 
				
			}
		}
	}
	
	private IEnumerator startUpdateName (string myUri) 
	{ 
		string postData = string.Empty;
		// The email list is sent only when the address contains "@". Otherwise only userName is
		// updated, and request_id always ends in "1" here.
		if( EmailId.Contains( "@" ) ){
			postData = "{\"timestamp\": \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid + "\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + "1\",\"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" , \"request\": { \"type\": \"update userProfile\", \"data\":{ \"userName\":\"" + JsonEscape(PlayerName) + "\",\"email\":[\"" + JsonEscape(EmailId) + "\"] } } }}";
		}else{
			postData = "{\"timestamp\": \"" + DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss") + "\", \"gameid\": \"" + Gameid + "\", \"debug\": \"true\", \"data\":{ \"request_id\":\"" + Gameid + "1\",\"deviceId\":\"" + WWW.EscapeURL(deviceId) + "\" , \"request\": { \"type\": \"update userProfile\", \"data\":{ \"userName\":\"" + JsonEscape(PlayerName) + "\" } } }}";
		}
		WWWForm wwwForm = new WWWForm();
		wwwForm.AddField("request", postData);
		
		WWW www = new WWW (myUri, wwwForm);
		yield return www;			
		string responseString = www.text;
		try {
			if (responseString != null) {
				JSONObject j = new JSONObject(responseString);
				responseDataClass responseData = new responseDataClass(j);
				// A successful reply overwrites the local name and email with the server's profile
				// and also marks the leaderboard initialized.
				if(responseData.data != null && responseData.data.code.Equals("0000"))
				{
					if(responseData.userprofile !=null && responseData.userprofile.userName!=null)
					{
						PlayerName = responseData.userprofile.userName;
							initializedLeaderboard = true;							
					}
					if(responseData.userprofile !=null && responseData.userprofile.email!=null && responseData.userprofile.email.Length>0)
					{
						EmailId = responseData.userprofile.email[0];
							initializedLeaderboard = true;
					}
				}
			}
		} catch ( Exception ) {
		}
	}
	/// <summary>
	/// Escapes a string for use inside a JSON string literal, and returns an empty string for null.
	/// For example, Ann"a becomes Ann\"a, and a tab becomes \t.
	/// </summary>
	private static string JsonEscape(string value)
	{
		if (value == null)
			return string.Empty;
		StringBuilder sb = new StringBuilder(value.Length);
		foreach (char c in value) {
			switch (c) {
				case '"': sb.Append("\\\""); break;
				case '\\': sb.Append("\\\\"); break;
				case '\n': sb.Append("\\n"); break;
				case '\r': sb.Append("\\r"); break;
				case '\t': sb.Append("\\t"); break;
				default:
					if (c < 0x20)
						sb.Append("\\u").Append(((int)c).ToString("x4"));
					else
						sb.Append(c);
					break;
			}
		}
		return sb.ToString();
	}

	public static VelrinorBoard instance;
	/// <summary>
	/// The first instance is kept across scene loads and every later copy's GameObject is
	/// destroyed, so instance always refers to the first one.
	/// </summary>
	void Awake()
	{
        if (instance == null){
			DontDestroyOnLoad(transform.gameObject);
			instance = this; // Initialize the instance
		}
		
		else{
			Destroy(gameObject);
		}
	}
}

/// <summary>
/// Profile from a reply. Fields missing from the JSON stay null, and an empty email list also
/// leaves email null.
/// </summary>
public class UserprofileDataClass{ 
    public string userName;  
    public string[] email;  

    public UserprofileDataClass(JSONObject jsnObj)
    {
			try {        
        if(jsnObj.HasField("userName")){
        	this.userName = jsnObj.GetField("userName").str;
         }
         if(jsnObj.HasField("email")){
					List<JSONObject> lst = jsnObj.GetField("email").list;
					// Returning early keeps email null rather than a zero-length array, which the
					// callers' Length > 0 checks also reject.
					if(lst.Count == 0)
						return;
         	this.email = new string[lst.Count];
         	for(int i=0;i<lst.Count;i++){
         		this.email[i] = lst[i].str;
         	}
         }
			} catch ( Exception ) {
			}
    }
}

/// <summary>
/// Status block of a reply. Callers treat code "0000" as success, and each field is read only if
/// present.
/// </summary>
public class DataDataClass{ 
    public string code;  
    public string result;  
    public string requestid;  

    public DataDataClass(JSONObject jsnObj)
    {            
			try { 
        if(jsnObj.HasField("code")){
        	this.code = jsnObj.GetField("code").str;
         }
       if(jsnObj.HasField("result")){
         	this.result = jsnObj.GetField("result").str;
         }
         if(jsnObj.HasField("requestid")){
         	this.requestid = jsnObj.GetField("requestid").str;
         }
			} catch ( Exception ) {
			}
    }
}

/// <summary>
/// Top-level reply. Each section is built only when its key is present, and any parse exception is
/// swallowed, leaving the remaining fields null.
/// </summary>
public class responseDataClass{ 
    public string deviceid;  
    public UserprofileDataClass userprofile;  
    public ScoresDataClass scores;  
    public DataDataClass data;   
    public RankedPlayer[] rankedPlayers;  

    public responseDataClass(JSONObject jsnObj)
    {            
			try {
        if(jsnObj.HasField("deviceid")){
        	this.deviceid = jsnObj.GetField("deviceid").str;
         }
         if(jsnObj.HasField("userprofile")){
         	this.userprofile = new UserprofileDataClass (jsnObj.GetField("userprofile"));
         }
         if(jsnObj.HasField("userprofile")){
         	this.userprofile = new UserprofileDataClass (jsnObj.GetField("userprofile"));
         }
         if(jsnObj.HasField("scores")){
         	this.scores = new ScoresDataClass (jsnObj.GetField("scores"));
         }
         if(jsnObj.HasField("data")){
         	this.data = new DataDataClass (jsnObj.GetField("data"));
         }
         // An empty rankedPlayers list leaves the array null, so startFetchNextScore skips its UI
         // update.
         if(jsnObj.HasField("rankedPlayers")){
					List<JSONObject> lst = jsnObj.GetField("rankedPlayers").list;
					if(lst.Count == 0)
						return;
         	this.rankedPlayers = new RankedPlayer[lst.Count];
         	for(int i=0;i<lst.Count;i++){
         		this.rankedPlayers[i] = new RankedPlayer(lst[i]);
         	}
         }
			} catch ( Exception ) {
			}
    }
}

public class RankedPlayer { 
	public int rank;  
	
	public string userName;  
	
	public string score;  
	
	/// <summary>
	/// One leaderboard row. rank is read as a JSON number and cast to int, which drops any
	/// fraction, while score is kept as the string shown on screen.
	/// </summary>
	public RankedPlayer(JSONObject jsnObj)
	{
		try {
			if(jsnObj.HasField("rank")){
				this.rank = (int)jsnObj.GetField("rank").n;
			}
			if(jsnObj.HasField("userName")){
				this.userName = jsnObj.GetField("userName").str;
			}
			if(jsnObj.HasField("score")){
				this.score = jsnObj.GetField("score").str;
			}
		} catch ( Exception ) {
		}
	}
}

/// <summary>
/// Score section of a reply. The fetch and submit coroutines rename keys in the raw text beforehand
/// so that hrsrank and top24hrsPlayers match.
/// </summary>
public class ScoresDataClass{ 
    public string globalrank;  
    public string hrsrank;  
    public RankedPlayer[] top24hrsPlayers;  

    public ScoresDataClass(JSONObject jsnObj)
    {            
			try {
        if(jsnObj.HasField("globalrank")){
        	this.globalrank = jsnObj.GetField("globalrank").str;
         }
         if(jsnObj.HasField("hrsrank")){
         	this.hrsrank = jsnObj.GetField("hrsrank").str;
         }
         if(jsnObj.HasField("top24hrsPlayers")){
					List<JSONObject> lst = jsnObj.GetField("top24hrsPlayers").list;
					// An empty player list leaves top24hrsPlayers null, and the callers' null
					// checks then leave the screen unchanged.
					if(lst.Count == 0)
						return;
         	this.top24hrsPlayers = new RankedPlayer[lst.Count];
         	for(int i=0;i<lst.Count;i++){
         		this.top24hrsPlayers[i] = new RankedPlayer(lst[i]);
         	}
         }
			} catch ( Exception ) {
			}
    }
}
