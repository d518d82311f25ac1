/*
 * At start, fills a label with between one and maxSkillCount lines. Each line is picked at random
 * from the texts array, so the same line can appear more than once.
 */
using System;
using UnityEngine;

public class UIIngameCharSkillText : MonoBehaviour
{
	public UILabel labelSkillText;

	public string[] texts = new string[]
	{
		"°ÏÙŽ 5ÏöŽ ÊÉÀå",
		"°Ô∫Ï 10% ª˝ΩΩ",
		"°›∑¬ 10% ª˝ΩΩ",
		"°›∑¬,√º∑¬ 10% ª˝ΩΩ",
		"Ω√∞£ 10% ÏóÕÔÀı",
		"«ÿπÊ 30% ¬ı»Œ"
	};

	public int maxSkillCount = 2;

	private void Start()
	{
		// The integer Range excludes its maximum, so adding 1 gives 1..maxSkillCount; with the
		// default 2 this makes one or two lines.
		int num = UnityEngine.Random.Range(0, this.maxSkillCount) + 1;
		if (this.labelSkillText == null)
		{
			this.labelSkillText = base.GetComponent<UILabel>();
		}
		string text = string.Empty;
		for (int i = 0; i < num; i++)
		{
			text += this.texts[UnityEngine.Random.Range(0, this.texts.Length)];
			if (i < num - 1)
			{
				text += "\n";
			}
		}
		this.labelSkillText.text = text;
	}

	private void Update()
	{
	}
}
