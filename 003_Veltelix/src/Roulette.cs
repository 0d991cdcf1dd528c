using System.Collections;
using UnityEngine;

/// <summary>
/// The parts of the roulette's 3D desk: the twelve chips (cards) laid out in four columns and
/// three rows, the moves that swap them, and the desk's states.
/// </summary>
public static class Roulette
{
	/// <summary>Distance between neighbouring chips on the desk.</summary>
	public const float CardStep = 1.2f;

	public enum MixStates
	{
		Idle,
		Closing,
		PileIn,
		PileOut,
		PileOutSwapping,
		Swapping,
		WaitSelection,
		WaitShowSelection,
		ShowSelection,
		Opening,
	}

	public enum CardStateTransition
	{
		Open,
		Close,
		SimpleOpen,
	}

	/// <summary>
	/// A chip on the desk: its place in the grid, whether it is open (face up), shaking or being
	/// swapped, and the award icon on its face.
	/// </summary>
	public class CardInfo
	{
		public CardInfo(Transform instance, int column, int row)
		{
			Instance = instance;
			Column = column;
			Row = row;
			// Columns run left to right and rows top to bottom, centred on the desk.
			NativePosition = new Vector3((column - 1.5f) * CardStep, (1 - row) * CardStep, 0);
			instance.localPosition = NativePosition;
		}

		public Transform Instance { get; private set; }
		public int Column { get; private set; }
		public int Row { get; private set; }
		public Vector3 NativePosition { get; set; }
		public bool Swapping { get; set; }
		public bool Opened { get; private set; }
		public bool Shaking { get; private set; }
		public string IconPath { get; private set; }

		public Transform transform
		{
			get { return Instance; }
		}

		public void ToggleState(CardStateTransition transition)
		{
			Opened = transition != CardStateTransition.Close;
			// An open chip shows its face: turned half a circle around its vertical axis.
			Instance.localRotation = Quaternion.Euler(0, Opened ? 180 : 0, 0);
		}

		public void ToggleShaking(bool shaking)
		{
			Shaking = shaking;
		}

		public void SetTexture(string iconPath)
		{
			IconPath = iconPath;
		}

		/// <summary>
		/// Moves the chip to the position over the given seconds.
		/// </summary>
		public void MoveTo(Vector3 position, float duration)
		{
			if (CoreBase.Instance == null || duration <= 0)
			{
				Instance.localPosition = position;
				return;
			}
			CoreBase.Instance.StartCoroutine(Move(position, duration));
		}

		private IEnumerator Move(Vector3 position, float duration)
		{
			Vector3 start = Instance.localPosition;
			float time = 0;
			while (time < duration)
			{
				time += Time.deltaTime;
				Instance.localPosition = Vector3.Lerp(start, position, Mathf.Clamp01(time / duration));
				yield return null;
			}
			Instance.localPosition = position;
		}
	}

	/// <summary>
	/// Two chips trading places, or one chip going to a position, at the given speed per second.
	/// </summary>
	public class CardPair
	{
		private readonly CardInfo _first;
		private readonly CardInfo _second;
		private readonly Vector3 _firstTarget;
		private readonly Vector3 _secondTarget;
		private readonly float _speed;

		public CardPair(CardInfo first, CardInfo second, float speed)
		{
			_first = first;
			_second = second;
			_firstTarget = second.NativePosition;
			_secondTarget = first.NativePosition;
			_speed = speed;
			first.Swapping = second.Swapping = true;
		}

		public CardPair(CardInfo card, Vector3 target, float speed)
		{
			_first = card;
			_firstTarget = target;
			_speed = speed;
			card.Swapping = true;
		}

		public bool IsDone { get; private set; }

		public void Update()
		{
			float step = _speed * Time.deltaTime;
			bool done = Step(_first, _firstTarget, step);
			if (_second != null)
			{
				done &= Step(_second, _secondTarget, step);
			}
			IsDone = done;
		}

		/// <summary>
		/// The chips keep their new places.
		/// </summary>
		public void Clean()
		{
			_first.Swapping = false;
			_first.NativePosition = _firstTarget;
			if (_second != null)
			{
				_second.Swapping = false;
				_second.NativePosition = _secondTarget;
			}
		}

		private static bool Step(CardInfo card, Vector3 target, float step)
		{
			card.Instance.localPosition = Vector3.MoveTowards(card.Instance.localPosition, target, step);
			return card.Instance.localPosition == target;
		}
	}
}
