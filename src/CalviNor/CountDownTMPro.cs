using System;
using TMPro;
using UnityEngine;

namespace CalviNor
{
	/// <summary>
	/// A TextMesh Pro label that counts down to a date, in one of three formats: "countdown"
	/// (1d 02:03:04), "countdownSimple" (the days alone while a day or more is left, else 02:03:04)
	/// and "countdownWithoutDay" (26h 03m 04s). A part of a second left counts as a second. At zero it
	/// shows the zero text, stops and calls back.
	/// </summary>
	[RequireComponent(typeof(TextMeshProUGUI))]
	public class CountDownTMPro : MonoBehaviour {

		[SerializeField]
		private string formatType = "countdown";

		private DateTime target;
		private MethodVoid onComplete;
		private string zeroText;
		private bool playing;

		public string FormatType
		{
			get { return formatType; }
			set { formatType = value; }
		}

		public void SetCountDown(DateTime target, MethodVoid onComplete, string zeroText)
		{
			this.target = target;
			this.onComplete = onComplete;
			this.zeroText = zeroText;
		}

		public void Play()
		{
			playing = true;
			Refresh();
		}

		void Update()
		{
			if (playing)
			{
				Refresh();
			}
		}

		private void Refresh()
		{
			TMP_Text label = GetComponent<TextMeshProUGUI>();
			double seconds = Math.Ceiling((target - DateTime.Now).TotalSeconds);
			if (seconds > 0)
			{
				label.text = Format(TimeSpan.FromSeconds(seconds));
				return;
			}
			playing = false;
			label.text = zeroText;
			if (onComplete != null) onComplete();
		}

		private string Format(TimeSpan left)
		{
			switch (formatType)
			{
				case "countdownSimple":
					return left.Days > 0 ? left.Days + "d" : left.ToString(@"hh\:mm\:ss");
				case "countdownWithoutDay":
					return ((int)left.TotalHours).ToString("00") + "h " + left.ToString(@"mm\m\ ss\s");
				default:
					return left.Days + "d " + left.ToString(@"hh\:mm\:ss");
			}
		}
	}
}
