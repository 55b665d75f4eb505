using UnityEngine;

public class SocialPosting : MonoBehaviour {

	private const string FACEBOOK_APP_ID = "YOUR_FACEBOOK_APP_ID"; //FB developers에서 받은 ID
	private const string FACEBOOK_URL = "http://www.facebook.com/dialog/feed";
	private const string TWITTER_ADDRESS = "http://twitter.com/intent/tweet";
	
	public static void ShareToFacebook (string linkParameter, string nameParameter, string captionParameter, string descriptionParameter, string pictureParameter, string redirectParameter) 
	{ 
		// Query order is app_id, link, name, caption, description, then redirect_uri.
		Application.OpenURL (FACEBOOK_URL + 
		                     "?app_id=" + FACEBOOK_APP_ID + 
		                     "&link=" + WWW.EscapeURL(linkParameter) + 
		                     "&name=" + WWW.EscapeURL (nameParameter) + 
		                     "&caption=" + WWW.EscapeURL (captionParameter) + 
		                     "&description=" + WWW.EscapeURL (descriptionParameter) + 
		                     "&redirect_uri=" + WWW.EscapeURL (redirectParameter)); 
	}
	
	public static void ShareToTwitter(string textToDisplay, string language)
	{
		// Both the tweet text and the language code are escaped before being appended.
		Application.OpenURL (TWITTER_ADDRESS + 
		                     "?text=" + WWW.EscapeURL(textToDisplay) +
		                     "&lang=" + WWW.EscapeURL(language));
	}

	public void OnBtnFaceBook()
	{
		// Passes a store page link, a Korean title, tagline and description, an image location and
		// a redirect target.
		ShareToFacebook("https://play.google.com/store/apps/details?id=com.examplestudio.EscapeZombie", 
		                "사리드 좀비", 
		                "좀비 잠입 액션!", 
		                "안녕하세요. 마눌님 눈치보면서 혼자 만든게임을 소개할까합니다.사리드 좀비는 잠입과 암살, 식량찾기, 폭파, 탈출등의 미션등이 있는 좀비 서바이벌 게임입니다",
		                "https://console.aws.amazon.com/s3/home?region=us-west-2#&bucket=escapezombie&prefix=NaverLogo.png",
		                "http://www.facebook.com"
		                );
	}
	
	public void OnBtnTwitter()
	{
		// Shares a fixed site link as the tweet text, with language code kor.
		ShareToTwitter("http://game-site.example", "kor");
	}
}
