/*
 * Fills one row of last week's ranking. Play takes the player's name and photo URL from the
 * account when the uid is the local player's, and otherwise from the game friend list. It then
 * sets the score, the medal or rank number, the character thumbnail and the crown. The photo is
 * loaded once through WWWManager when the row first becomes visible, and OnDisable clears the URL,
 * so a reused row needs Play again.
 */
using UnityEngine;

public class LastWeekRankSlot : MonoBehaviourObject 
{
	public string[]		spriteRanks = { "Medal_Gold", "Medal_Silver", "Medal_Bronze" };
	
	public GameObject	groupLabelRank;
	
	public UILabel		labelName;
	public UILabel		labelScore;
	public UILabel		labelRanks;
	public UISprite		spriteMedal;
	public UISprite		crownSprite;

	public UITexture	texPhoto;
	public UITexture	texCharacter;
	
	private string		m_profileUrl;
	private bool		m_isLoadProfile = false;

	public void Play( string uid, int characterId, int lastWBScore, int rank )
	{
		string 			nickName = string.Empty;
		bool			isMe	 = false;
		
		if ( AccountManager.Instance.UID == uid )
		{
			m_profileUrl = AccountManager.Instance.ProfileUrl;
			nickName	 = AccountManager.Instance.Name;
			
			isMe = true;
		}
		else
		{
			GameFriendInfo info = FriendManager.Instance.GetGameFriend( uid );
			
			// An unknown uid leaves the name empty and keeps whatever m_profileUrl already held.
			if ( null != info )
			{
				m_profileUrl = info.ProfileURL;
				nickName	 = info.Name;
			}
		}
		
		// Negative scores are shown as 0.
		SetPlayerInfo( nickName, (lastWBScore < 0) ? 0 : lastWBScore );
		
		SetRank( rank );
		SetCharacter( characterId );
		
		SetBackImage( isMe, 0 == rank%2 );
		
		// Ranks 1 to 5 get a crown sprite named by rank; rank 3, for example, uses
		// Leaderboard_Crown03.
		if( 5 >= rank && 0 < rank )
		{		
			crownSprite.gameObject.SetActive( true );
			crownSprite.spriteName = "Leaderboard_Crown0" + rank.ToString();
		}
		else
		{
			crownSprite.gameObject.SetActive( false );
		}
	}
	
	void OnBecameVisible()
	{
		if ( false == m_isLoadProfile && false == string.IsNullOrEmpty( m_profileUrl ) )
		{
			WWWManager.Instance.LoadWWWAsync( m_profileUrl, ProfileLoadComplete );
			
			m_isLoadProfile = true;
		}
	}
	
	void OnDisable()
	{
		m_isLoadProfile		= false;
		m_profileUrl		= string.Empty;
		
		texPhoto.gameObject.SetActive( false );
		texPhoto.mainTexture = null;
	}	
	
	public void ProfileLoadComplete( WWWManager.WWWObject wwwObject )
	{
		if( false == WWWManager.IsSuccessWWWObject( wwwObject ) )
			return;
		
		texPhoto.gameObject.SetActive( true );
		texPhoto.mainTexture = wwwObject.Texture;
	}
	
	void SetBackImage( bool isMe, bool backCross )
	{
	}

	void SetRank( int rank )
	{
		int spriteRankSize = spriteRanks.Length;

		// Ranks within spriteRanks get a medal, larger ranks show their number, and zero or
		// negative ranks show "0". With the default three medals, rank 2 uses Medal_Silver and
		// rank 4 shows "4".
		if( 0 < rank )
		{
			if( rank > spriteRankSize )
			{
				spriteMedal.gameObject.SetActive( false );
				groupLabelRank.SetActive( true );

				labelRanks.text = rank.ToString();
			}
			else
			{
				spriteMedal.spriteName = spriteRanks[rank-1];
	
				groupLabelRank.SetActive( false );
				
				spriteMedal.gameObject.SetActive( true );
			}	
		}
		else
		{
			spriteMedal.gameObject.SetActive( false );
			
			groupLabelRank.SetActive( true );
			labelRanks.text = "0";
		}
	}
	
	void SetCharacter( int characterID )
	{
		GameCharacterInfo characterInfo = GameCharacterInfoManager.Instance.GetCharacterInfo( characterID );
		
		// An unknown character id leaves the previous texture in place.
		if ( null != characterInfo )
		{
			texCharacter.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture( characterInfo.AssetID );
		}
	}
	
	void SetPlayerInfo( string name, int score )
	{
		labelName.text  = name;
		labelScore.text = GalleTec.Localization.GetString("Original", "Number", score);
	}
}
