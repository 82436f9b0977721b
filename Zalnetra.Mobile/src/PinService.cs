/*
 * Drives a PIN keypad as a small state machine. Digits collect in _currentPin, and when the
 * configured digit count is reached, AddDigit compares them with _oldPin and picks an outcome for
 * the current PinViewState. It then runs the matching state-change method and raises events.
 * _oldPin holds either the stored PIN to verify against or, while a PIN is being created, the
 * first entry awaiting confirmation. The saved PIN and the fail counters live in
 * ApplicationContext, and every completion outcome empties the digit buffer.
 */
using Zalnetra.Mobile.Common;
using Zalnetra.Mobile.PageModels;
using System;

namespace Zalnetra.Mobile
{
    public class PinService : IPinService
    {
        public event EventHandler<string> OnPinRefresh;

        public event EventHandler<string> OnMessageRefresh;

        public event EventHandler<string> OnErrorMessageRefresh;

        public event EventHandler<PinCompleteState> OnPinCompleted;

        public PinPageMode Mode { get; private set; }

        public PinViewState PinViewState
        {
            get
            {
                return _pinViewState;
            }
        }

        private PinViewState _pinViewState;

        private string _currentPin;
        private string _oldPin;

        /// <summary>
        /// Default mode starts in EnterNewPin when no PIN is stored and in EnterPin otherwise; any
        /// other mode starts at EnterOldPin. Starting in EnterNewPin forces Mode to ChangePin
        /// whatever was passed.
        /// </summary>
        public PinService(PinPageMode pinMode)
        {
            _currentPin = string.Empty;

            _oldPin = ApplicationContext.Pin;

            if (pinMode == PinPageMode.Default)
                _pinViewState = GetPinViewState();
            else
                _pinViewState = PinViewState.EnterOldPin;

            if (_pinViewState == PinViewState.EnterNewPin)
            {
                this.Mode = PinPageMode.ChangePin;
            }
            else
                this.Mode = pinMode;
        }

        public void AddDigit(string digit)
        {
            // Any shown error is cleared on each keypress before the new digit is judged.
            OnErrorMessageRefresh?.Invoke(this, string.Empty);

            // Digits beyond the PIN length are not appended.
            if (!IsPinComplete())
                _currentPin += digit;

            // Completion is checked after appending, so the digit that fills the buffer triggers
            // evaluation at once.
            if (IsPinComplete())
            {
                PinCompleteState pinCompleteState = GetPinCompleteStatus();

                switch (pinCompleteState)
                {
                    case PinCompleteState.CorrectPin:
                        {
                            CorrectPin();
                        }
                        break;
                    case PinCompleteState.ReenterPin:
                        {
                            ReenterPin();
                        }
                        break;
                    case PinCompleteState.EnterNewPin:
                        {
                            EnterNewPin();
                        }
                        break;
                    case PinCompleteState.FailConfirmShouldReenterPin:
                    case PinCompleteState.FailReenterShouldReenterPin:
                        {
                            ReenterPinWhenFailed();
                        }
                        break;
                    case PinCompleteState.FailReenterShouldRelogin:
                    case PinCompleteState.FailConfirmShouldRelogin:
                        {
                            Relogin(PinViewState.EnterNewPin);
                        }
                        break;
                }

                // The error text is built after the handler ran, so it reads the fail count as the
                // handler left it.
                var errorMessage = GetErrorMessage(pinCompleteState);

                OnPinCompleted?.Invoke(this, pinCompleteState);
                OnErrorMessageRefresh?.Invoke(this, errorMessage);
            }

            // Raised on every call, including after completion, when the handler has just emptied
            // the buffer.
            OnPinRefresh?.Invoke(this, _currentPin);
        }

        /// <summary>
        /// True for each position below the entered length; with two digits entered, positions 0
        /// and 1 are visible and position 2 onwards is not.
        /// </summary>
        public bool IsPinDigitVisible(int digitNumber)
        {
            if (string.IsNullOrEmpty(_currentPin))
                return false;

            if (digitNumber >= _currentPin.Length)
                return false;

            return true;
        }

        /// <summary>
        /// DeleteDigit and RemoveLastDigit both drop one trailing digit; on an empty buffer
        /// DeleteDigit still raises OnPinRefresh, while RemoveLastDigit raises nothing.
        /// </summary>
        public void DeleteDigit()
        {
            if ((_currentPin.Length) > 0)
                _currentPin = _currentPin.Remove(_currentPin.Length - 1);

            OnPinRefresh?.Invoke(this, _currentPin);
        }

        public void RemoveLastDigit()
        {
            if (string.IsNullOrEmpty(_currentPin))
                return;

            _currentPin = _currentPin.Substring(0, _currentPin.Length - 1);

            OnPinRefresh?.Invoke(this, _currentPin);
        }

        public void ClearDigits()
        {
            _currentPin = string.Empty;

            OnPinRefresh?.Invoke(this, _currentPin);
        }

        /// <summary>
        /// Returns to old-PIN entry while _oldPin keeps its current value, which the next completed
        /// entry is compared against. The event carries null; the new text comes from GetMessage.
        /// </summary>
        public void ChangePin()
        {
            this.ClearDigits();
            _pinViewState = PinViewState.EnterOldPin;

            OnMessageRefresh?.Invoke(this, null);
        }

        public string GetMessage()
        {
            switch (_pinViewState)
            {
                case PinViewState.EnterOldPin:
                    return "Enter your old PIN";
                case PinViewState.EnterNewPin:
                    return "Please create a PIN to access " + Environment.NewLine + "Northwind Care";
                case PinViewState.ReenterNewPin:
                    return "Re-enter PIN";
                default:
                    return "Enter your PIN";
            }
        }

        /// <summary>
        /// Writes the given PIN straight to ApplicationContext and saves it, outside the entry and
        /// confirmation flow.
        /// </summary>
        public void UpdatePIN(string newPIN)
        {
            ApplicationContext.Pin = newPIN;
            ApplicationContext.SaveContext();
        }

        private bool IsMaximumFailPinCountReached()
        {
            // Counts the attempt being judged on top of the stored count; for example, with a
            // maximum of 3 and 2 stored fails, 2 + 1 reaches 3 and the relogin outcome is chosen.
            int currentCount = ApplicationContext.FailPinCount + 1;

            return currentCount >= Constants.General.MaxFailPinCount;
        }

        private bool IsPinComplete()
        {
            return _currentPin.Length == Constants.General.PinDigitsCount;
        }

        /// <summary>
        /// Maps the view state to the outcomes for a match, for the fail limit and for an ordinary
        /// failure. In EnterNewPin all three are ReenterPin, so any first entry of a new PIN is
        /// accepted. Any other state throws NotImplementedException.
        /// </summary>
        private PinCompleteState GetPinCompleteStatus()
        {
            switch (_pinViewState)
            {
                case PinViewState.EnterNewPin:
                    return GetPinCompleteStatusForViewState(PinCompleteState.ReenterPin, PinCompleteState.ReenterPin, PinCompleteState.ReenterPin);

                case PinViewState.EnterOldPin:
                    return GetPinCompleteStatusForViewState(PinCompleteState.EnterNewPin, PinCompleteState.FailReenterShouldRelogin, PinCompleteState.FailReenterShouldReenterPin);

                case PinViewState.ReenterNewPin:
                    return GetPinCompleteStatusForViewState(PinCompleteState.CorrectPin, PinCompleteState.FailReenterShouldRelogin, PinCompleteState.FailReenterShouldReenterPin);

                case PinViewState.EnterPin:
                    return GetPinCompleteStatusForViewState(PinCompleteState.CorrectPin, PinCompleteState.FailConfirmShouldRelogin, PinCompleteState.FailConfirmShouldReenterPin);

                default:
                    throw new NotImplementedException();
            }
        }

        private PinCompleteState GetPinCompleteStatusForViewState(PinCompleteState stateWhenPinMatch, PinCompleteState stateWhenPinFailedMax, PinCompleteState stateWhenPinFailed)
        {
            // The match is tested before the fail limit, so a correct entry succeeds even when the
            // limit would be reached.
            if (_currentPin == _oldPin)
                return stateWhenPinMatch;
            if (IsMaximumFailPinCountReached())
                return stateWhenPinFailedMax;

            return stateWhenPinFailed;
        }

        public PinViewState GetPinViewState()
        {
            if (string.IsNullOrWhiteSpace(ApplicationContext.Pin))
                return PinViewState.EnterNewPin;

            return PinViewState.EnterPin;
        }

        #region Methods of changing states

        /// <summary>
        /// Saves _oldPin as the PIN and resets both counters. On the EnterPin path _oldPin is the
        /// stored PIN; after ReenterNewPin it is the confirmed new PIN.
        /// </summary>
        private void CorrectPin()
        {
            this.ClearDigits();

            ApplicationContext.FailLoginAfterIncorrectPinCount = 0;
            ApplicationContext.Pin = _oldPin;
            ApplicationContext.FailPinCount = 0;
            ApplicationContext.SaveContext();
        }

        /// <summary>
        /// Clears both the buffer and the compared value so that PIN creation starts over; the
        /// relogin counter is raised here, and SaveContext is not called.
        /// </summary>
        private void Relogin(PinViewState startPinViewState)
        {
            this._pinViewState = startPinViewState;     //Start from New PIN
            _currentPin = string.Empty;
            _oldPin = string.Empty;

            OnMessageRefresh?.Invoke(this, null);

            ApplicationContext.FailLoginAfterIncorrectPinCount = ApplicationContext.FailLoginAfterIncorrectPinCount + 1;

            this.ClearDigits();
        }

        /// <summary>
        /// Keeps the first entry in _oldPin so that the confirmation entry is compared with it, and
        /// resets both counters.
        /// </summary>
        private void ReenterPin()
        {
            _oldPin = _currentPin;
            _pinViewState = PinViewState.ReenterNewPin;
            ApplicationContext.FailPinCount = 0;
            ApplicationContext.FailLoginAfterIncorrectPinCount = 0;

            OnMessageRefresh?.Invoke(this, null);
            this.ClearDigits();
        }

        private void EnterNewPin()
        {
            // Clears _oldPin once the old PIN has been verified; in EnterNewPin the next entry is
            // taken as the new PIN.
            _oldPin = string.Empty;
            _pinViewState = PinViewState.EnterNewPin;

            OnMessageRefresh?.Invoke(this, null);
            this.ClearDigits();
        }

        private void ReenterPinWhenFailed()
        {
            // Records the failure through ApplicationContext before AddDigit builds the error
            // text.
            ApplicationContext.FailPin();

            this.ClearDigits();
        }

        private string GetErrorMessage(PinCompleteState pinCompleteState)
        {
            // Remaining attempts are the maximum minus the stored count; for example, a maximum of
            // 5 with 4 fails leaves 1, giving the singular "attempt". Success and relogin outcomes
            // produce empty text, which clears the error line.
            int restAttempts = Constants.General.MaxFailPinCount - ApplicationContext.FailPinCount;
            string attemptWord = restAttempts > 1 ? "attempts" : "attempt";

            switch (pinCompleteState)
            {
                case PinCompleteState.FailReenterShouldReenterPin:
                    return $"Incorrect PIN. {restAttempts} {attemptWord} remaining.";
                case PinCompleteState.FailConfirmShouldReenterPin:
                    return $"Invalid PIN. {restAttempts} {attemptWord} remaining.";
                default:
                    return string.Empty;
            }
        }

        #endregion Methods of changing states
    }
}
