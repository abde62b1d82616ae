/*
 * Declares toast messages: a plain Show and ShowShort, plus success and error variants in short
 * and long forms.
 */
namespace PelteRix.DS
{
    public interface IToast
    {
        void Show(string message);
        void ShowShort(string message);
        void SuccessShowShort(string message);
        void SuccessShowLong(string message);
        void ErrorShowShort(string message);
        void ErrorShowLong(string message);
    }
}
