/*
 * Shows the supporter badge on the result screen as a special frame, a downloaded profile photo or
 * the character's mini texture, and resets the bonus label to +0%. The photo arrives
 * asynchronously through ProfileLoadComplete. A failed download leaves the existing texture in
 * place.
 */
using UnityEngine;

public class TournamentResultSupporter : MonoBehaviour
{
	public UISprite spriteFriend;

	public UISprite spriteSpecial;

	public UITexture texProfile;

	public GameObject supporterObject;
    public UILabel support_Label;
	public void PlaySuppporter(string profileUrl, int charID, bool isSpecial)
	{
        support_Label.text = "+0%";
        spriteSpecial.spriteName = "partner-HOME_Head-special";
		// Special takes priority over a profile URL. With neither, the character's mini texture
		// fills texProfile in place of a photo.
		if (isSpecial)
		{
			spriteFriend.gameObject.SetActive(false);
			texProfile.gameObject.SetActive(false);
			spriteSpecial.gameObject.SetActive(true);
		}
		else if (!string.IsNullOrEmpty(profileUrl))
		{
			spriteFriend.gameObject.SetActive(false);
			texProfile.gameObject.SetActive(true);
			spriteSpecial.gameObject.SetActive(false);
			WWWManager.Instance.LoadWWWAsync(profileUrl, new WWWManager.CallbackLoadComplete(ProfileLoadComplete));
		}
		else
		{
			spriteFriend.gameObject.SetActive(false);
			texProfile.gameObject.SetActive(true);
			spriteSpecial.gameObject.SetActive(false);
			texProfile.mainTexture = GameCharacterResources.Instance.GetMiniSizeTexture(charID);
		}
	}

	public void ProfileLoadComplete(WWWManager.WWWObject wwwObject)
	{
		if (!WWWManager.IsSuccessWWWObject(wwwObject))
		{
			return;
		}
		texProfile.mainTexture = wwwObject.Texture;
	}

    /// <summary>
    /// Both this and PlayTestMode only swap the frame sprite to the gray frame and reset the label;
    /// which objects are visible stays as before.
    /// </summary>
    public void PlayNoSupporter()
    {
        support_Label.text = "+0%";
        spriteSpecial.spriteName = "final_head-frame-gray";
        
       
    }
    public void PlayTestMode()
    {
        support_Label.text = "+0%";
        spriteSpecial.spriteName = "final_head-frame-gray";
       
    }
}
