/*
 * Declares a PIN entry service. Callers add, remove or clear digits and read the mode and view
 * state, then listen for string refresh events for the PIN, message and error, plus a completion
 * event carrying a PinCompleteState.
 */
using Zalnetra.Mobile.PageModels;
using System;

namespace Zalnetra.Mobile
{
    public interface IPinService
    {
        event EventHandler<string> OnPinRefresh;

        event EventHandler<string> OnMessageRefresh;

        event EventHandler<string> OnErrorMessageRefresh;

        event EventHandler<PinCompleteState> OnPinCompleted;

        PinPageMode Mode { get; }

        PinViewState PinViewState { get; }

        void AddDigit(string digit);
        
        bool IsPinDigitVisible(int digitNumber);

        void RemoveLastDigit();

        void ClearDigits();

        void DeleteDigit();

        void ChangePin();

        string GetMessage();

        void UpdatePIN(string newPIN);
    }
}
