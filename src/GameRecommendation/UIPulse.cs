/*
 * Scales its UI element uniformly along CurvePulse once each time DelegatesManager announces a
 * pulse for its Name, ignoring new requests while a pulse is running.
 */
using UnityEngine;

namespace GameRecommendation
{
	public class UIPulse : MonoBehaviour
	{
		public AnimationCurve CurvePulse;
		public string Name;

		private float time;
		private RectTransform rectTransform;
		private bool isPlay;
		public float maxTime = 1;
		void Start()
		{
			rectTransform = GetComponent<RectTransform>();
		}

		void Update()
		{
			if (!isPlay)
			{
				return;
			}
			rectTransform.localScale = new Vector3(CurvePulse.Evaluate(time), CurvePulse.Evaluate(time), CurvePulse.Evaluate(time));

			// Curve time runs at four times real time, so maxTime 1 lasts a quarter second before
			// the pulse stops and resets to 0.
			time += Time.deltaTime * 4;
			if (time > maxTime)
			{
				isPlay = false;
				time = 0;
			}
		}

		[ContextMenu("Play")]
		public void Play()
		{
			isPlay = true;
			time = 0;
		}

		void OnEnable()
		{
			DelegatesManager.OnPulseUIElement += PulseElement;
		}

		void OnDisable()
		{
			DelegatesManager.OnPulseUIElement -= PulseElement;
		}

		private void PulseElement(string name)
		{
			// Names must match exactly, so other elements' pulse requests are ignored.
			if (!name.Equals(Name))
			{
				return;
			}

			if (isPlay)
			{
				return;
			}

			Play();
		}
	}
}
