/*
 * Three settable records: a pair of timing values, a hero skin with its list of effects, and one
 * skin effect whose property is parsed from a name.
 */
using System.Collections.Generic;
using UnityEngine;

public class Criteria
{
	public Criteria() { }

	public float TimeSinceFirstPlay { get; set; }

	public float Duration { get; set; }
}

public class SkinData : MonoBehaviour
{
	public SkinData()
	{

	}

	public int Id { get; set; }
	public int HeroId { get; set; }

	public string Name { get; set; }

	public string Frame { get; set; }
	public string Icon { get; set; }

	public string SkinName { get; set; }

	public List<SkinEffectData> EffectType { get; set; }
}

/// <summary>
/// 皮膚效果資料
/// </summary>
public class SkinEffectData
{
	public GameProperty EffectType;

	public SkinEffectData()
	{

	}

	/// <summary>
	/// Write-only; an unknown, empty or null name is logged and falls back to AllDamage, not
	/// RealTime, stored in the public EffectType field.
	/// </summary>
	public string Effect { 

		set
		{
			try
			{
				EffectType = (GameProperty)System.Enum.Parse(typeof(GameProperty), value, true);
			}
			catch (System.ArgumentException)
			{
				Debug.Log(value + "is not member of GameProperty");
				EffectType = GameProperty.AllDamage;
			}
		}
	}

	public float Value { get; set; }
}
