/*
 * Cooldown overlay for an icon. StartCoolTime enters cooldown, and Update then adds unscaled frame
 * time, drains coolTimeBack's fill from 1 toward 0 and shows the remaining seconds on
 * coolTimeLabel. When elapsed time reaches CoolTime, ToggleCoolTime(false) hides the overlay,
 * calls OnIconChange and raises OnFinishCoolTime, which WhenFinishCoolTime also exposes as an
 * observable. Unscaled time keeps the countdown running while Time.timeScale is zero.
 */
using System;
using UnityEngine;

namespace Control
{
    public class CoolTimeIcon : Base
    {
        private bool _showCoolTimeLabel = true;
        private bool _useDecimal = true;
        /// <summary>
        /// Cooldown length in seconds; elapsed time is divided by it to get the fill.
        /// </summary>
        private float _coolTime = 1f;

        public event EventHandler OnFinishCoolTime;

        public IObservable<EventArgs> WhenFinishCoolTime()
        {
            // Each subscription attaches a handler to OnFinishCoolTime, and disposing it detaches
            // that handler.
            return UniRx.Observable.FromEvent<EventHandler, EventArgs>(h => (s, e) => h(e), h => OnFinishCoolTime += h, h => OnFinishCoolTime -= h);
        }
        
        public float CoolTime
        {
            get { return this._coolTime; }
            set { this._coolTime = value; }
        }

        /// <summary>
        /// A positive value starts cooldown through StartCoolTime; zero or a negative value clears
        /// elapsed time and ends cooldown, raising the finish event.
        /// </summary>
        public float CurTime
        {
            get { return this._curTime; }
            set
            {
                if (value > 0f)
                {
                    this._curTime = value;
                    StartCoolTime();
                }
                else
                {
                    this._curTime = 0f;
                    ToggleCoolTime(false);
                }
            }
        }

        /// <summary>
        /// Write-only; shows the integer on the cooldown label and enables it.
        /// </summary>
        public int Count
        {
            set
            {
                if (null != this.coolTimeLabel)
                {
                    this.coolTimeLabel.enabled = true;
                    this.coolTimeLabel.text = value.ToString();
                }
            }
        }

        public UILabel coolTimeLabel;
        public UISprite coolTimeBack;

        private bool _inCoolTime = false;
        private float _curTime = 0f;

        public bool InCoolTime()
        {
            return !( this._inCoolTime );
        }

        /// <summary>
        /// Does nothing without coolTimeBack, so an icon lacking the overlay never enters cooldown.
        /// </summary>
        public void StartCoolTime()
        {
            if (null == coolTimeBack)
            {
                return;
            }
            this._curTime = 0f;
            ToggleCoolTime(true);
        }


        public void EndCoolTime()
        {
            if (null == coolTimeBack)
            {
                return;
            }
            this._curTime = 0f;
            ToggleCoolTime(false);
        }

        /// <summary>
        /// Elapsed time at or past CoolTime wraps back to 0. When switching on, one frame's
        /// unscaled delta is added at once: CoolTime 2 and a delta of 0.02 give a fill of 0.99.
        /// When switching off, the fill is 0 and the finish event is raised.
        /// </summary>
        public virtual void ToggleCoolTime(bool flag)
        {
            this._inCoolTime = flag;
            this._curTime = this._curTime >= this._coolTime ? 0f : this._curTime;
            
            if(this._showCoolTimeLabel && null != this.coolTimeLabel)
            {
                this.coolTimeLabel.enabled = flag;
            }

            if (this.coolTimeBack != null)
            {
                this.coolTimeBack.enabled = flag;
                this.coolTimeBack.fillAmount = flag ? 1f : 0f;
            }

            if (null != this.coolTimeBack)
            {
                this.coolTimeBack.enabled = flag;
                if (flag)
                {
                    this._curTime += Time.unscaledDeltaTime;
                    this._curTime = Mathf.Clamp(this._curTime, 0f, this._coolTime);

                    this.coolTimeBack.fillAmount = 1f - (this._curTime / this._coolTime);
                }
                else
                {
                    this.coolTimeBack.fillAmount = 0f;
                }
            }

            OnIconChange(flag);

            if (!flag)
                OnFinishCoolTime.Raise(this);
        }

        public virtual void Awake()
        {
            if (null != this.coolTimeLabel)
            {
                this.coolTimeLabel.enabled = false;
            }

            if (null != this.coolTimeBack)
            {
                this.coolTimeBack.fillAmount = 0f;
                this.coolTimeBack.enabled = false;
            }
        }

        private void Update()
        {
            if (this._inCoolTime)
            {
                this._curTime += Time.unscaledDeltaTime;
                this._curTime = Mathf.Clamp(this._curTime, 0f, this._coolTime);

                if (this.coolTimeBack != null)
                {
                    this.coolTimeBack.fillAmount = 1f - (this._curTime / this._coolTime);
                }

                float RemainTime = this._coolTime - this._curTime;
                // Rounds to tenths: 1.234 left becomes 1.2, shown as "1.2" with decimals or
                // truncated to "1" without.
                RemainTime = Mathf.Round(RemainTime / 0.1f) * 0.1f;

                if (this._showCoolTimeLabel && this.coolTimeLabel.IsValid())
                {
                    if (_useDecimal)
                    {
                        this.coolTimeLabel.text = RemainTime.ToString("F1");
                    }
                    else
                    {
                        this.coolTimeLabel.text = ((int)RemainTime).ToString();
                    }
                }

                // Exact equality works because Clamp pins elapsed time to exactly CoolTime once it
                // would pass it.
                if (this._coolTime == this._curTime)
                {
                    ToggleCoolTime(false);
                }
            }
        }

        /// <summary>
        /// Shows the overlay full or empty without touching the timer or the cooldown flag.
        /// </summary>
        public void SetCoolTimeBack(bool isActive)
        {
            if (null != this.coolTimeBack)
            {
                this.coolTimeBack.enabled = isActive;
                this.coolTimeBack.fillAmount = (isActive ? 1f : 0f);
            }
        }

        public void SetShowCoolTimeLabel(bool enable)
        {
            this._showCoolTimeLabel = enable;
        }

        public void SetUseDecimal(bool enable)
        {
            this._useDecimal = enable;
        }

        /// <summary>
        /// Hook for subclasses, called with the new cooldown state on every toggle.
        /// </summary>
        protected virtual void OnIconChange(bool isflag)
        {
        }
    }
}
