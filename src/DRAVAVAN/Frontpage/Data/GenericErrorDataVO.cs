/*
 * Describes a generic error popup: header and message text, up to three buttons with callbacks,
 * detail text and a URL, the blocker alpha, optional effects, and one optional cash or token
 * reward. Callers start from Create() or the constructor and chain the extension methods. Each
 * extension writes fields on the same instance and returns it typed as T, so subclasses keep their
 * type through the chain. The extensions allow at most three buttons, star or token effects but
 * not both, and a cash or token reward but not both; breaking a limit throws an Exception.
 */
using UnityEngine;
using System;
using Altetia.EventDispatch;
using DRAVAVAN.Frontpage.Data.Content;

namespace DRAVAVAN.Frontpage.Data
{
	public class GenericErrorDataVO : Altetia.Data.KAbstractDataVO
	{ 
		// Copy
		public string HeaderKey = string.Empty;
		/// <summary>
		/// Despite the Key suffix, these hold looked-up copy when set through AddHeader or
		/// AddMessage with useCopy true, and the raw string otherwise.
		/// </summary>
		public string MessageKey = string.Empty;

		/// <summary>
		/// Each button slot is a flag, a label and a callback; a true flag marks the slot as taken.
		/// </summary>
		public bool ShouldShowActionBtnOne;
		public string ActionKeyOne = string.Empty;
		public Action ActionCallbackOne;

		public bool ShouldShowActionBtnTwo;
		public string ActionKeyTwo = string.Empty;
		public Action ActionCallbackTwo;

		public bool ShouldShowActionBtnThree;
		public string ActionKeyThree = string.Empty;
		public Action ActionCallbackThree;

		public string ErrorDetails = string.Empty;
		public string ErrorURL = string.Empty;

		public float BlockerAlpha = 0.85f;

		// Effects
		public bool ShouldShowTokenEffects = false;
		public bool ShouldShowStarEffects = false;

		public bool ShouldShowConfettiParticles = false;
		public float ConfettiParticlesDuration = 0f;
		public bool ShouldShowBalloonParticles = false;
		public bool ShouldShowFireworkParticles = false;
		public float FireworkParticlesDelay = 0f;

		// Reward VO
		public bool ShouldShowCashReward = false;
		/// <summary>
		/// Amount, duration and delay are set only by AddCashReward, which defaults duration to 0.5
		/// and delay to 0; the token fields below work the same way.
		/// </summary>
		public int CashRewardAmount = 0;
		public float CashRewardDuration = 0.0f;
		public float CashRewardDelay = 0.0f;

		public bool ShouldShowTokenReward = false;
		public int TokenRewardAmount = 0;
		public float TokenRewardDuration = 0.0f;
		public float TokenRewardDelay = 0.0f;


		public GenericErrorDataVO()
		{
		}


		/// <summary>
		/// True when either reward flag is set; the extensions allow at most one of them.
		/// </summary>
		public bool IsRewardLayout
		{
			get
			{
				if (ShouldShowCashReward || ShouldShowTokenReward)
				{
					return true;
				}
				return false;
			}
		}

		/// <summary>
		/// The default header and message strings are stored as they are, without a locale lookup.
		/// </summary>
		public static GenericErrorDataVO Create()
		{
			GenericErrorDataVO genericVO = new GenericErrorDataVO
			{
				HeaderKey = "Generic Error",
				MessageKey = "Generic Error Message"
			};

			return genericVO;
		}


		/// <summary>
		/// Callbacks are cleared before the base dispose, so the instance no longer refers to the
		/// delegates or to anything they capture.
		/// </summary>
		protected override void DisposeSelf()
		{
			ActionCallbackOne = null;
			ActionCallbackTwo = null;
			ActionCallbackThree = null;
			base.DisposeSelf();
		}
	}


	public static class GenericErrorDataVOExtensions
	{
		/// <summary>
		/// With useCopy true the text comes from LocaleManager.GetCopy; otherwise _header is stored
		/// unchanged. A second call overwrites the first.
		/// </summary>
		public static T AddHeader<T>(this T vo, string _header, bool useCopy = false) where T : GenericErrorDataVO
		{
			vo.HeaderKey = useCopy ? AppContent.Instance.LocaleManager.GetCopy(_header) : _header;
			return vo;
		}


		public static T AddMessage<T>(this T vo, string _message, bool useCopy = false) where T : GenericErrorDataVO
		{
			vo.MessageKey = useCopy ? AppContent.Instance.LocaleManager.GetCopy(_message) : _message;
			return vo;
		}


		/// <summary>
		/// Takes the first free slot: on a fresh object the first call fills slot one, the second
		/// slot two and the third slot three, and a fourth call throws. A null callback still takes
		/// the slot.
		/// </summary>
		public static T AddButton<T>(this T vo, string _label, Action _actionCallback = null, bool useCopy = false) where T : GenericErrorDataVO
		{
			if (vo.ShouldShowActionBtnOne == false)
			{
				vo.ShouldShowActionBtnOne = true;
				vo.ActionKeyOne = useCopy ? AppContent.Instance.LocaleManager.GetCopy(_label) : _label;
				vo.ActionCallbackOne = _actionCallback;
				return vo;
			}
			else if (vo.ShouldShowActionBtnTwo == false)
			{
				vo.ShouldShowActionBtnTwo = true;
				vo.ActionKeyTwo = useCopy ? AppContent.Instance.LocaleManager.GetCopy(_label) : _label;
				vo.ActionCallbackTwo = _actionCallback;
				return vo;
			}
			else if (vo.ShouldShowActionBtnThree == false)
			{
				vo.ShouldShowActionBtnThree = true;
				vo.ActionKeyThree = useCopy ? AppContent.Instance.LocaleManager.GetCopy(_label) : _label;
				vo.ActionCallbackThree = _actionCallback;
				return vo;
			}
			else
			{
				throw new Exception("Generic Error cannot contain more than 3 .AddButton()");
			}
		}


		public static T AddErrorDetails<T>(this T vo, string errorDetails) where T : GenericErrorDataVO
		{
			vo.ErrorDetails = errorDetails;
			return vo;
		}


		public static T AddErrorURL<T>(this T vo, string errorURL) where T : GenericErrorDataVO
		{
			vo.ErrorURL = errorURL;
			return vo;
		}

		/// <summary>
		/// With isActive false the object is returned before the conflict check, so a disabled call
		/// never throws; otherwise it throws if star effects are already set.
		/// </summary>
		public static T AddTokenEffects<T>(this T vo, bool isActive = true) where T : GenericErrorDataVO
		{
			if(isActive == false) {
				return vo;
			}
			else if(vo.ShouldShowStarEffects == false) {
				vo.ShouldShowTokenEffects = true;
				return vo;
			}
			else {
				throw new Exception("Generic Error cannot contain both Star and Token effects");
			}
		}


		public static T OverrideBlockerAlpha<T>(this T vo, float alpha, bool isActive = true) where T : GenericErrorDataVO
		{
			if(isActive == false) {
				return vo;
			}

			vo.BlockerAlpha = alpha;
			return vo;
		}


		public static T AddStarEffects<T>(this T vo, bool isActive = true) where T : GenericErrorDataVO
		{
			if(isActive == false) {
				return vo;
			}
			else if(vo.ShouldShowTokenEffects == false) {
				vo.ShouldShowStarEffects = true;
				return vo;
			}
			else {
				throw new Exception("Generic Error cannot contain both Star and Token effects");
			}
		}


		/// <summary>
		/// Confetti, balloon and firework calls have no conflict checks; repeated calls overwrite
		/// the duration or delay with the latest value.
		/// </summary>
		public static T AddConfettiParticles<T>(this T vo, float duration, bool isActive = true) where T : GenericErrorDataVO
		{
			if(isActive == false) {
				return vo;
			}

			vo.ShouldShowConfettiParticles = true;
			vo.ConfettiParticlesDuration = duration;
			return vo;
		}


		public static T AddBalloonParticles<T>(this T vo, bool isActive = true) where T : GenericErrorDataVO
		{
			if(isActive == false) {
				return vo;
			}

			vo.ShouldShowBalloonParticles = true;
			return vo;
		}


		public static T AddFireworkParticles<T>(this T vo, float delay, bool isActive = true) where T : GenericErrorDataVO
		{
			if(isActive == false) {
				return vo;
			}

			vo.ShouldShowFireworkParticles = true;
			vo.FireworkParticlesDelay = delay;
			return vo;
		}


		/// <summary>
		/// Throws if a token reward is already set, but isActive false returns before that check.
		/// Example: AddCashReward(100) stores amount 100, duration 0.5 and delay 0.
		/// </summary>
		public static T AddCashReward<T>(this T vo, int amount, float duration = 0.5f, float delay = 0.0f, bool isActive = true) where T : GenericErrorDataVO
		{	
			if(isActive == false) {
				return vo;
			}
			else if(vo.ShouldShowTokenReward == false) {
				vo.ShouldShowCashReward = true;
				vo.CashRewardAmount = amount;
				vo.CashRewardDuration = duration;
				vo.CashRewardDelay = delay;
				return vo;
			}
			else {
				throw new Exception("Generic Error can only show one type of reward, cash or token.");	
			}
		}


		public static T AddTokenReward<T>(this T vo, int amount, float duration = 0.5f, float delay = 0.0f, bool isActive = true) where T : GenericErrorDataVO
		{
			if(isActive == false) {
				return vo;
			}
			else if(vo.ShouldShowCashReward == false) {
				vo.ShouldShowTokenReward = true;
				vo.TokenRewardAmount = amount;
				vo.TokenRewardDuration = duration;
				vo.TokenRewardDelay = delay;
				return vo;
			}
			else {
				throw new Exception("Generic Error can only show one type of reward, cash or token.");	
			}
		}
	}
}
