/*
 * Fetches a remote high-score list, draws it as a scrolling IMGUI table with each player's
 * Facebook picture and name, and posts new scores signed with an MD5 hash. Start launches
 * GetScores. When the list arrives, GetScores splits it into Users, starts GetPic and GetPosition,
 * and then sets Ver so OnGUI switches from the waiting label to the table. The picture and name
 * downloads fill Pic, nam, TuImg and TuNom in whatever order they finish, and OnGUI draws whatever
 * has arrived so far. PostScores is public and runs apart from this display path.
 */
using UnityEngine;
using System.Collections;

using System;
using System.Security.Cryptography;
using System.Text;

public class HSController : MonoBehaviour {
	
	private string secretKey = "YOUR_SECRET_KEY"; 
	public string addScoreURL = "http://scores.example/AstronomyQuiz/addscore.php?"; 
	public string highscoreURL = "http://scores.example/AstronomyQuiz/display.php";
	public string PosicionURL = "http://scores.example/AstronomyQuiz/posicion.php?name=";
	
	/// <summary>
	/// Raw score entries shaped "id@score". This stays null until GetScores succeeds, which is why
	/// OnGUI reads it only while Ver is true.
	/// </summary>
	string[] Users;
	
	/// <summary>
	/// Parallel to Users by index. A slot stays null until its download finishes, and null slots
	/// are skipped when drawing.
	/// </summary>
	Texture2D[] Pic = new Texture2D[50];
	string[] nam = new string[50];
	
	bool Ver;
	
	public Texture2D None;
	
	int cont;
	
	public Texture2D Bg;
	
	public GUISkin MiSkin;
	public GUISkin MiSkinLab;
	public GUISkin MiSkinHg;
	public GUISkin MiSkinHg2;
	
	/// <summary>
	/// The local player's rank, name, score and picture come from GetPosition. The values "No" and
	/// "Internet" in Tupos and TuPun mark a failed lookup.
	/// </summary>
	string TuNom;
	string Tupos;
	string TuPun;
	Texture2D TuImg;
	
	
	public Texture2D Ttl;
	
	public Vector2 scrollPosition = Vector2.zero;
	
	// Use this for initialization
	void Start () {	
	
	StartCoroutine(GetScores());
	Ver=false;
	
	}
				
	
	
	///Dibuja
	void OnGUI(){
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height), Bg);
		GUI.DrawTexture(new Rect(0,0,Screen.width, Screen.height/3), Ttl);
		if(Ver){
			
			GUI.skin=MiSkinHg;
			
			// Begin the ScrollView
			scrollPosition = GUI.BeginScrollView(new Rect(10, 130, Screen.width-30, Screen.height-300),scrollPosition, new Rect(0, 0, Screen.width-80, Users.Length*50), false, true);
			
			// Rows sit 50 px apart starting at y=10. The last split piece is not drawn, so
			// "a@5#b@3#" splits into three pieces and gives two rows.
			for(int bu=0; bu<Users.Length-1; bu++){
				string[] dats = Users[bu].Split('@');
				if(Pic[bu]!=null){
					GUI.DrawTexture(new Rect(0, 10+bu*50, 50, 50),Pic[bu]);
				}
				GUI.skin=MiSkinHg;
				// The local player's own row is tinted green and every other row white.
				if(dats[0] == Main.MiId){
					GUI.color=Color.green;
				}else{
					GUI.color=Color.white;	
				}
				GUI.Box(new Rect(55, 10+bu*50, Screen.width-210, 50),(bu+1)+"\n"+nam[bu]);
				GUI.skin=MiSkinHg2;
				GUI.Box(new Rect(Screen.width-155, 10+bu*50, 80, 50),dats[1]);
			}
			
			
			GUI.EndScrollView();
			
			
			
			GUI.skin=MiSkinLab;
			if(Tupos!=null && Tupos!="No"){
				// The server position counts from zero, so "0" is shown as rank 1.
				GUI.Box(new Rect(0,Screen.height-160, Screen.width, 80), (int.Parse(Tupos)+1)+" - "+TuNom+" - "+TuPun);
			}else{
				GUI.Box(new Rect(0,Screen.height-160, Screen.width,80),Tupos+" "+TuPun);
			}
			if(TuImg!=null && TuPun!="Internet"){
				GUI.DrawTexture(new Rect(20, Screen.height-145, 50, 50),TuImg);
			}
		}else{
			GUI.skin=MiSkinLab;
			GUI.Box(new Rect(0,Screen.height/2, Screen.width, 80), "Conect...");
		}
		
		GUI.skin=MiSkin;
		if(GUI.Button(new Rect(0,Screen.height-80, Screen.width, 80), "Menu"))
				Application.LoadLevel(0);
		
	}
	
	//Busca las imagenes de cada usuario
	void GetPic(){
		for(int t=0; t<Users.Length-1; t++){
			string[] dats = Users[t].Split('@');
			// Each coroutine gets the row index, so its result lands in the matching slot however
			// the downloads finish.
			StartCoroutine(GetFacebookProfilePicture(dats[0],t));
			StartCoroutine(GetFacebookname(dats[0],t));
		}
	}
	IEnumerator GetFacebookProfilePicture(string id,int p) {
        WWW loader = new WWW("http://graph.facebook.com/" + id + "/picture");
        yield return loader;
        if (loader.error == null) {
          Pic[p] = loader.texture ;
        }            
    }
	IEnumerator GetFacebookname(string id,int p) {
        WWW loadern = new WWW("http://graph.facebook.com/?ids=" + id+ "&fields=name");
        yield return loadern;
        if (loadern.error == null) {
			string nom =loadern.text ;
			// Quotes and braces become spaces, then the text is split on ':'. The name is the
			// third piece up to its first comma. For example, {"1":{"name":"Ann","id":"1"}} gives
			// nomb[2] = " Ann , id ", and nam gets " Ann " with its padding spaces kept.
			nom = nom.Replace("\"", " ");
			nom = nom.Replace("{", " ");
			nom = nom.Replace("}", " ");
			string[] nomb = nom.Split(':');
			if(nomb.Length>2){
				string[] nombr = nomb[2].Split(',');
				Debug.Log(nombr[0]);
				nam[p]=nombr[0] ;
			}
		}            
    }
	
	//Busca tu posicion
	IEnumerator GetPosition(){
		string idp= Main.MiId;
        WWW loaderp = new WWW(PosicionURL+idp);
        yield return loaderp;
		// The empty-id check runs only after the request has already been sent and completed.
		if(idp!=string.Empty && loaderp.error == null){
			string po = loaderp.text;
			// The response is "position@score".
			string[] Pp = po.Split('@');
			Tupos=Pp[0];
			TuPun=Pp[1];
			
			StartCoroutine(GetFacebookSinglePicture(idp));
			StartCoroutine(GetFacebookSinglename(idp));
		}
		else{
			Tupos="No";
			TuPun="Internet";
			}            
    }
	
	IEnumerator GetFacebookSinglePicture(string id) {
        WWW loader = new WWW("http://graph.facebook.com/" + id + "/picture");
        yield return loader;
        if (loader.error == null) {
          TuImg = loader.texture ;
        }            
    }
	IEnumerator GetFacebookSinglename(string id) {
        WWW loadern = new WWW("http://graph.facebook.com/?ids=" + id+ "&fields=name");
        yield return loadern;
        if (loadern.error == null) {
			string nom =loadern.text ;
			nom = nom.Replace("\"", " ");
			nom = nom.Replace("{", " ");
			nom = nom.Replace("}", " ");
			string[] nomb = nom.Split(':');
			if(nomb.Length>2){
				string[] nombr = nomb[2].Split(',');
				// Same parsing as in GetFacebookname, but the result is stored in TuNom.
				TuNom=nombr[0] ;
			}
		}            
    }
	
	
	public IEnumerator PostScores(string name, int score){
    //This connects to a server side php script that will add the name and score.
    // Supply it with a string representing the players name and the players score.
    string hash = Md5Sum(name + score + secretKey);
   
    // Only the name is URL-escaped, because the score is an integer and the hash is hex.
    string post_url = addScoreURL + "name=" + WWW.EscapeURL(name) + "&score=" + score + "&hash=" + hash;
   
    // Post the URL to the site and create a download object to get the result.
    WWW hs_post = new WWW(post_url);
    yield return hs_post; // Wait until the download is done
     
    if (hs_post.error != null)
    {
        print("There was an error posting the high score: " + hs_post.error);
    }else{
		print("done");
	}
		
	}
	
	IEnumerator GetScores(){
	
    // Request the URL from the site and create a download object to get the result.
    WWW hs_get = new WWW(highscoreURL);
    yield return hs_get; // Wait until the download is done
   
    if (hs_get.error != null)
    {
        print("There was an error getting the high score: " + hs_get.error);
    }else{
		Debug.Log(hs_get.text);
		Users = hs_get.text.Split('#');
    	GetPic();
		StartCoroutine(GetPosition());
		Ver=true;
	}
   
	}
	
	
	//Calcula el hash
	public string Md5Sum(string strToEncrypt)
{
    System.Text.UTF8Encoding ue = new System.Text.UTF8Encoding();
    byte[] bytes = ue.GetBytes(strToEncrypt);
   
    // hash bytes
    MD5CryptoServiceProvider md5 = new MD5CryptoServiceProvider();
    byte[] hashBytes = md5.ComputeHash(bytes);
   
    // Convert the hashed bytes to a string (base 16)
    string hashString = "";
   
    for (int i = 0; i < hashBytes.Length; i++)
    {
        // Each byte becomes two lowercase hex digits, so 0x0A gives "a", which is padded to "0a".
        hashString += System.Convert.ToString(hashBytes[i], 16).PadLeft(2, '0');
    }
   
    // MD5 yields 16 bytes, which make 32 hex characters, so this padding leaves the length
    // unchanged.
    return hashString.PadLeft(32, '0');
}
	
}
