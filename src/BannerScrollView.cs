/*
 * Builds one banner and one page dot for each entry in the server's banner list, then shows one
 * banner at a time and rotates them from Update. Call the chained setters before ShowBanners,
 * because spawning and despawning use the pool keys and the dot spacing they set. Calling
 * ShowBanners again despawns the previous set first.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Strip of the server's banners, one page at a time, turning to the next page every changeTime
/// seconds. Under it a dot per page, pageScrollValue apart, marks the current page. Pages and dots
/// come from the pool under the keys the screen sets.
/// </summary>
public class BannerScrollView : MonoBehaviour
{
	public GameObject	banner_Obj;
	public GameObject	page_Obj;
	public Transform	pageRoot_Transform;
	public float		changeTime = 5f;

	/// <summary>
	/// Horizontal distance between neighbouring dots, in pageRoot_Transform's local units.
	/// </summary>
	private float		m_pageScrollValue;
	private string		m_bannerKey = string.Empty;
	private string		m_pageKey = string.Empty;

	private List<GameObject>	m_banners = new List<GameObject>();
	private List<GameObject>	m_pages = new List<GameObject>();
	private int					m_currentPage;
	/// <summary>
	/// Time.time at which Update turns to the next banner; ShowPage sets it changeTime seconds
	/// ahead.
	/// </summary>
	private float				m_nextChangeTime;

	public BannerScrollView SetPageScrollValue(float value)
	{
		m_pageScrollValue = value;
		return this;
	}

	public BannerScrollView SetPoolManagerBannerKey(string key)
	{
		m_bannerKey = key;
		return this;
	}

	public BannerScrollView SetPoolManagerPageKey(string key)
	{
		m_pageKey = key;
		return this;
	}

	public void ShowBanners()
	{
		Clear();

		CSApi.Banner[] banners = CSApi.Instance.GetBannerInfos().bannerInfos;
		for (int i = 0; i < banners.Length; i++)
		{
			GameObject banner = PoolManager.Instance.Spawn(m_bannerKey, banner_Obj);
			// Copies go under the template's parent at its local position and scale, so they
			// overlap and ShowPage keeps only the current one active.
			banner.transform.parent = banner_Obj.transform.parent;
			banner.transform.localPosition = banner_Obj.transform.localPosition;
			banner.transform.localScale = banner_Obj.transform.localScale;
			m_banners.Add(banner);

			UITexture texture = banner.GetComponent<UITexture>();
			if (texture != null && !string.IsNullOrEmpty(banners[i].url))
			{
				// The texture is set when the download finishes; a failed download leaves the
				// banner's existing texture.
				WWWManager.Instance.LoadWWWAsync(banners[i].url, delegate(WWWManager.WWWObject wwwObject)
				{
					if (WWWManager.IsSuccessWWWObject(wwwObject))
					{
						texture.mainTexture = wwwObject.Texture;
					}
				});
			}

			GameObject page = PoolManager.Instance.Spawn(m_pageKey, page_Obj);
			page.transform.parent = pageRoot_Transform;
			page.transform.localScale = page_Obj.transform.localScale;
			// The dots are centred, e.g. three dots 25 apart sit at -25, 0 and 25.
			page.transform.localPosition = new Vector3((i - (banners.Length - 1) * 0.5f) * m_pageScrollValue, 0f, 0f);
			m_pages.Add(page);
		}

		// With no banners nothing is spawned, and ShowPage only resets the page and the timer.
		ShowPage(0);
	}

	void Update()
	{
		// Needs at least two banners; e.g. with three, page 2 wraps back to 0.
		if (m_banners.Count > 1 && Time.time >= m_nextChangeTime)
		{
			ShowPage((m_currentPage + 1) % m_banners.Count);
		}
	}

	private void ShowPage(int page)
	{
		m_currentPage = page;
		m_nextChangeTime = Time.time + changeTime;

		for (int i = 0; i < m_banners.Count; i++)
		{
			m_banners[i].SetActive(i == page);

			UIWidget dot = m_pages[i].GetComponent<UIWidget>();
			if (dot != null)
			{
				dot.alpha = (i == page) ? 1f : 0.5f;
			}
			m_pages[i].SetActive(true);
		}
	}

	private void Clear()
	{
		foreach (GameObject banner in m_banners)
		{
			PoolManager.Instance.Despawn(m_bannerKey, banner);
		}
		foreach (GameObject page in m_pages)
		{
			PoolManager.Instance.Despawn(m_pageKey, page);
		}

		m_banners.Clear();
		m_pages.Clear();
	}
}
