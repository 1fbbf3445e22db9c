/*
 * Reads up to seven effect_keyN/effect_numN pairs from a Hashtable into a key-to-amount map that
 * the subclasses inherit. GetEffect returns the stored amount, or 0 for a key that is not in the
 * map.
 */
using System.Collections;
using System.Collections.Generic;
namespace TribeMaster.Conf
{
	public class EffectObject
	{
		public EffectObject(Hashtable table)
		{
			this.effects = new Dictionary<int, float>();
			// Scanning stops at the first missing effect_keyN. A zero key skips its pair without
			// reading effect_numN, and a repeated key overwrites the earlier one, so keys 12, 0,
			// 12 with amounts 1, unread, 3 leave {12: 3}.
			for (int i = 1; i <= 7; i++)
			{
				string key = "effect_key" + i;
				if (!table.ContainsKey(key))
				{
					break;
				}
				int num = int.Parse(table[key].ToString());
				if (num == 0)
				{
					continue;
				}
				this.effects[num] = float.Parse(table["effect_num" + i].ToString());
			}
		}
		public float GetEffect(int key)
		{
			if (this.effects.ContainsKey(key))
			{
				return this.effects[key];
			}
			return 0f;
		}
		public Dictionary<int, float> effects;
	}
}
