/*
 * Plays a score reward: digit sprites count up to a total, the count holds, then the number
 * shrinks and flies toward a target while coin particles are pulled there too. PlayScoreShow
 * starts the show. Update then steps through a frame-counted state machine in m_iStep: -1 idle, 0
 * counting, 1 holding, 2 flying out. onScoreNumShowIdle fires when counting ends. onScoreShowEnd
 * fires just before Reset returns everything to idle. ParticleShow sizes the coin burst by the
 * score and later drags the coins to the target, and ScoreNumber wraps a single digit sprite.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Utility;

public class UIShowScoreMgr : MonoBehaviour
{
	/// <summary>
	/// Wraps the coin particle system, a "Plane" object and the target transform. Particles are
	/// moved only after MoveToTarget and only while the owner keeps calling MoveUpdate.
	/// </summary>
	public class ParticleShow
	{
		/// <summary>
		/// Lerp factors: each MoveUpdate call moves a homing particle 30% of the remaining way to
		/// the target on x and on y.
		/// </summary>
		private Vector2 m_v2Vector = new Vector2(0.3f, 0.3f);

		private ParticleSystem m_ParticleSys;

		private ParticleSystem.MainModule m_ParticleMain;

		/// <summary>
		/// Particles with less than this many seconds of life left start homing.
		/// </summary>
		private readonly float m_fTransTime = 0.8f;

		private Transform m_tmTarget;

		private ParticleSystem.Particle[] m_aryParticles;

		private int m_iMax;

		private Vector2 v2Pos;

		private GameObject m_Plane;

		private int m_iInitPosY = -290;

		private int i;

		private GameObject m_Particle;

		private bool m_bIsMoveToTarget;

		public ParticleShow(Transform obj, int pos, Transform target)
		{
			this.m_iInitPosY = pos;
			this.m_tmTarget = target;
			this.m_ParticleSys = obj.Find("Coins/CoinParticles").GetComponent<ParticleSystem>();
			this.m_Particle = obj.Find("Coins").gameObject;
			this.m_Plane = obj.Find("Plane").gameObject;
			// The buffer is sized to the system's max particles at build time; PlayParticle later
			// raises the max to as many as 200, and the move grows the buffer to match.
			this.m_aryParticles = new ParticleSystem.Particle[this.m_ParticleSys.main.maxParticles];
			this.m_ParticleMain = this.m_ParticleSys.main;
			this.Reset();
		}

		/// <summary>
		/// Chooses particle count, emission rate and speed from the score. For example, 1234 falls
		/// in the below-5000 tier: at most 25 particles, 30 per second, speed 2.5 to 3. Every tier
		/// uses a 2-second lifetime, and the random speed is picked once per call.
		/// </summary>
		public void PlayParticle(int number)
		{
			if (number < 10)
			{
				this.m_ParticleMain.startLifetime = 2f;
				this.m_ParticleMain.startSpeed = 2f;
				this.m_ParticleMain.maxParticles = 2;
				this.m_ParticleSys.SetEmissionRate(10f);
			}
			else if (number < 500)
			{
				this.m_ParticleMain.startLifetime = 2f;
				this.m_ParticleMain.startSpeed = UnityEngine.Random.Range(2f, 2.5f);
				this.m_ParticleMain.maxParticles = 10;
				this.m_ParticleSys.SetEmissionRate(30f);
			}
			else if (number < 5000)
			{
				this.m_ParticleMain.startLifetime = 2f;
				this.m_ParticleMain.startSpeed = UnityEngine.Random.Range(2.5f, 3f);
				this.m_ParticleMain.maxParticles = 25;
				this.m_ParticleSys.SetEmissionRate(30f);
			}
			else if (number < 20000)
			{
				this.m_ParticleMain.startLifetime = 2f;
				this.m_ParticleMain.startSpeed = UnityEngine.Random.Range(2.5f, 3f);
				this.m_ParticleMain.maxParticles = 50;
				this.m_ParticleSys.SetEmissionRate(50f);
			}
			else if (number < 100000)
			{
				this.m_ParticleMain.startLifetime = 2f;
				this.m_ParticleMain.startSpeed = UnityEngine.Random.Range(3f, 3.5f);
				this.m_ParticleMain.maxParticles = 100;
				this.m_ParticleSys.SetEmissionRate(100f);
			}
			else
			{
				this.m_ParticleMain.startLifetime = 2f;
				this.m_ParticleMain.startSpeed = UnityEngine.Random.Range(3.5f, 4f);
				this.m_ParticleMain.maxParticles = 200;
				this.m_ParticleSys.SetEmissionRate(200f);
			}
			this.m_Particle.SetActive(true);
			this.m_bIsMoveToTarget = false;
		}

		public void MoveToTarget()
		{
			// Moves the plane to y = -1000 when homing begins. Reset puts it back at the
			// configured height.
			this.m_Plane.transform.localPosition = new Vector3(0f, -1000f, 0f);
			this.m_bIsMoveToTarget = true;
		}

		public void Reset()
		{
			this.m_Particle.SetActive(false);
			this.v2Pos.x = 0f;
			this.v2Pos.y = this.m_iInitPosY;
			this.m_Plane.transform.localPosition = this.v2Pos;
			this.m_bIsMoveToTarget = false;
		}

		/// <summary>
		/// Only particles near the end of their life are changed; the rest keep flying normally.
		/// Going through a Vector2 sets each moved particle's z to 0.
		/// </summary>
		public void MoveUpdate()
		{
			if (this.m_bIsMoveToTarget)
			{
				if (this.m_aryParticles.Length < this.m_ParticleSys.main.maxParticles)
					this.m_aryParticles = new ParticleSystem.Particle[this.m_ParticleSys.main.maxParticles];
				this.m_iMax = this.m_ParticleSys.GetParticles(this.m_aryParticles);
				for (this.i = 0; this.i < this.m_iMax; this.i++)
				{
					if (this.m_aryParticles[this.i].remainingLifetime < this.m_fTransTime)
					{
						this.m_aryParticles[this.i].velocity = Vector3.zero;
						this.m_aryParticles[this.i].angularVelocity = 0f;
						this.v2Pos = this.m_aryParticles[this.i].position;
						this.v2Pos.x = Mathf.Lerp(this.v2Pos.x, this.m_tmTarget.position.x, this.m_v2Vector.x);
						this.v2Pos.y = Mathf.Lerp(this.v2Pos.y, this.m_tmTarget.position.y, this.m_v2Vector.y);
						this.m_aryParticles[this.i].position = this.v2Pos;
					}
				}
				this.m_ParticleSys.SetParticles(this.m_aryParticles, this.m_iMax);
			}
		}
	}

	/// <summary>
	/// A single digit sprite whose sprite name is the prefix followed by one character. It starts
	/// fully transparent.
	/// </summary>
	public class ScoreNumber
	{
		private GameObject m_Number;

		private Transform m_Transform;

		private UISprite m_Sprite;

		private string m_sPrefix = string.Empty;

		private Vector2 m_Pos = default(Vector2);

		public ScoreNumber(GameObject obj, string prefix)
		{
			this.m_Number = obj;
			this.m_Transform = obj.transform;
			this.m_Sprite = this.m_Number.GetComponent<UISprite>();
			this.m_Sprite.alpha = 0f;
			this.m_sPrefix = prefix;
		}

		public void SetPos(int PosX, int PosY)
		{
			this.m_Pos = this.m_Transform.localPosition;
			this.m_Pos.x = PosX;
			this.m_Pos.y = PosY;
			this.m_Transform.localPosition = this.m_Pos;
		}

		public void SetNum(string num)
		{
			this.m_Sprite.spriteName = this.m_sPrefix + num;
		}

		public void SetAlpha(float a)
		{
			this.m_Sprite.alpha = a;
		}
	}

	/// <summary>
	/// Both callbacks receive the final displayed number.
	/// </summary>
	public delegate void Delegate(int num);

	public UIShowScoreMgr.Delegate onScoreNumShowIdle;

	public UIShowScoreMgr.Delegate onScoreShowEnd;

	private string m_sNum = string.Empty;

	private Vector3 m_NumsInitPos = Vector3.zero;

	public Transform m_ParticleShowObj;

	public Transform m_Target;

	public Transform m_NumParent;

	public int m_iPlanePosY;

	public int m_iNumberDigit;

	public GameObject m_NumberPrefab;

	public int m_iNumberPosY;

	public int m_iNumberPosOffsetX;

	public string m_sNumPrefix;

	private Vector3 m_vScale = Vector3.one;

	private int m_iNumIdleTick;

	private int m_iNumber;

	private int m_iTimer;

	private int m_iNumberWidth;

	/// <summary>
	/// Loop counter shared by Awake, SetNum and Reset. It is a field, so no loop that uses it may
	/// call another method that also uses it.
	/// </summary>
	private int i;

	/// <summary>
	/// State of the show: -1 idle, 0 counting up, 1 holding, 2 flying out.
	/// </summary>
	private int m_iStep = -1;

	private bool m_bIsPlay;

	private List<UIShowScoreMgr.ScoreNumber> m_NumberList = new List<UIShowScoreMgr.ScoreNumber>();

	private UIShowScoreMgr.ParticleShow m_ParticleShow;

	public AudioClip[] m_Clips;

	/// <summary>
	/// Audio channels: channel 0 stops when counting ends and channel 1 when the hold ends.
	/// </summary>
	private AudioSource[] m_Music = new AudioSource[2];

	private float m_fTempNumber;

	private int m_iTotalNumber;

	private float m_fVelocity;

	private float m_fSmoothTime = 0.15f;

	/// <summary>
	/// Builds m_iNumberDigit digit slots, centred on m_iNumberPosOffsetX. With 6 digits 40 wide,
	/// slot 0 is at x = -100 and slot 5 at x = 100. The last line records where the number parent
	/// starts, so Reset can return it there.
	/// </summary>
	private void Awake()
	{
		this.m_ParticleShow = new UIShowScoreMgr.ParticleShow(this.m_ParticleShowObj, this.m_iPlanePosY, this.m_Target);
		this.m_iNumberWidth = this.m_NumberPrefab.GetComponent<UISprite>().width;
		for (this.i = 0; this.i < this.m_iNumberDigit; this.i++)
		{
			GameObject numberObject = UnityEngine.Object.Instantiate<GameObject>(this.m_NumberPrefab);
			numberObject.transform.parent = this.m_NumParent;
			numberObject.transform.localScale = Vector3.one;
			this.m_NumberList.Add(new UIShowScoreMgr.ScoreNumber(numberObject, this.m_sNumPrefix));
			this.m_NumberList[this.i].SetPos(this.i * this.m_iNumberWidth - (this.m_iNumberDigit - 1) * this.m_iNumberWidth / 2 + this.m_iNumberPosOffsetX, this.m_iNumberPosY);
		}
		this.m_fVelocity = 0f;
		this.m_NumsInitPos = this.m_NumParent.transform.localPosition;
	}

	private void Update()
	{
		if (this.m_bIsPlay)
		{
			this.m_iTimer++;
			if (this.m_iStep == 0)
			{
				// SmoothDamp approaches the total within roughly m_fSmoothTime seconds. Rounding
				// up with CeilToInt makes the count land on the total once the float is within 1
				// of it; for example, 99.2 toward 100 shows 100 and ends the count.
				this.m_fTempNumber = Mathf.SmoothDamp(this.m_fTempNumber, this.m_iTotalNumber, ref this.m_fVelocity, this.m_fSmoothTime);
				this.m_iNumber = Mathf.CeilToInt(this.m_fTempNumber);
				this.SetNum(this.m_iNumber);
				if (this.m_iNumber >= this.m_iTotalNumber)
				{
					this.m_iNumber = this.m_iTotalNumber;
					this.m_iStep = 1;
					this.m_iTimer = 0;
					this.SetNum(this.m_iNumber);
					this.StopMusic(0);
					if (this.onScoreNumShowIdle != null)
					{
						this.onScoreNumShowIdle(this.m_iNumber);
					}
				}
			}
			else if (this.m_iStep == 1)
			{
				// An equality test on a timer that starts at 1 in this step, so e_iIdleTick must
				// be at least 1 for the hold to end.
				if (this.m_iTimer == this.m_iNumIdleTick)
				{
					this.m_iTimer = 0;
					this.m_iStep = 2;
					this.StopMusic(1);
				}
			}
			else if (this.m_iStep == 2)
			{
				// Frame 1 of this step releases the coins. Frames 2 to 4 grow the number by 1.1
				// each (about 1.33 in total). Frames 5 to 14 move it toward the target by up to
				// timer squared units per frame and shrink it by 0.75 each, down to about 0.075.
				// Frame 15 ends the show.
				if (this.m_iTimer < 15)
				{
					if (this.m_iTimer == 1)
					{
						this.m_ParticleShow.MoveToTarget();
					}
					else if (this.m_iTimer < 5)
					{
						this.m_vScale.x = this.m_vScale.x * 1.1f;
						this.m_vScale.y = this.m_vScale.y * 1.1f;
					}
					else
					{
						this.m_NumParent.localPosition = Vector3.MoveTowards(this.m_NumParent.localPosition, this.m_Target.localPosition, this.m_iTimer * this.m_iTimer);
						this.m_vScale.x = this.m_vScale.x * 0.75f;
						this.m_vScale.y = this.m_vScale.y * 0.75f;
					}
					this.m_NumParent.localScale = this.m_vScale;
				}
				else if (this.m_iTimer == 15)
				{
					if (this.onScoreShowEnd != null)
					{
						this.onScoreShowEnd(this.m_iNumber);
					}
					this.Reset();
				}
			}
			this.m_ParticleShow.MoveUpdate();
		}
	}

	/// <summary>
	/// Lays out only as many slots as the number has characters, centred on that count, and makes
	/// each visible. The number must not have more characters than m_iNumberDigit. The count only
	/// rises, so no slot shown earlier is left with a stale digit.
	/// </summary>
	private void SetNum(int num)
	{
		this.m_sNum = num.ToString();
		for (this.i = 0; this.i < this.m_sNum.Length; this.i++)
		{
			this.m_NumberList[this.i].SetPos(this.i * this.m_iNumberWidth - (this.m_sNum.Length - 1) * this.m_iNumberWidth / 2 + this.m_iNumberPosOffsetX, this.m_iNumberPosY);
			this.m_NumberList[this.i].SetNum(this.m_sNum.Substring(this.i, 1));
			this.m_NumberList[this.i].SetAlpha(1f);
		}
	}

	/// <summary>
	/// Restarts the show for e_iNum. Totals longer than 5 characters count with a faster smooth
	/// time, 0.1 instead of 0.15. The particle tier is chosen from the same number.
	/// </summary>
	public void PlayScoreShow(int e_iNum, int e_iIdleTick = 45)
	{
		this.m_iNumIdleTick = e_iIdleTick;
		this.m_iTotalNumber = e_iNum;
		this.m_fTempNumber = 0f;
		this.m_iNumber = 0;
		if (e_iNum.ToString().Length > 5)
		{
			this.m_fSmoothTime = 0.1f;
		}
		else
		{
			this.m_fSmoothTime = 0.15f;
		}
		this.m_iTimer = 0;
		this.m_bIsPlay = true;
		this.m_iStep = 0;
		this.m_ParticleShow.PlayParticle(e_iNum);
		this.PlayMusic(0, 0);
		this.PlayMusic(1, 1);
	}

	/// <summary>
	/// Hides every digit slot, restores the number parent's position and scale, and returns the
	/// particles to their start so the next PlayScoreShow begins clean.
	/// </summary>
	private void Reset()
	{
		for (this.i = 0; this.i < this.m_iNumberDigit; this.i++)
		{
			this.m_NumberList[this.i].SetAlpha(0f);
		}
		this.m_vScale = Vector3.one;
		this.m_NumParent.localPosition = this.m_NumsInitPos;
		this.m_NumParent.localScale = this.m_vScale;
		this.m_ParticleShow.Reset();
		this.m_iTimer = 0;
		this.m_iNumber = 0;
		this.m_bIsPlay = false;
		this.m_iStep = -1;
	}

	/// <summary>
	/// Does nothing when the clip index is out of range or the clip is null. Otherwise the returned
	/// source is kept in the channel slot so StopMusic can stop it later.
	/// </summary>
	private void PlayMusic(int index, int channel)
	{
		if (index < this.m_Clips.Length && this.m_Clips[index] != null)
		{
			this.m_Music[channel] = SoundPlayer.PlaySound(this.m_Clips[index], true, SoundPlayer.FadeType.None, SoundPlayer.SoundType.Sound, 0f, 1f, false);
		}
	}

	private void StopMusic(int channel)
	{
		if (channel >= this.m_Music.Length)
		{
			return;
		}
		if (this.m_Music[channel] != null)
		{
			this.m_Music[channel].Stop();
			this.m_Music[channel] = null;
		}
	}

	/// <summary>
	/// Stops any channel still playing when this object is destroyed.
	/// </summary>
	private void OnDestroy()
	{
		for (int i = 0; i < this.m_Music.Length; i++)
		{
			if (this.m_Music[i] != null)
			{
				this.m_Music[i].Stop();
				this.m_Music[i] = null;
			}
		}
	}
}
