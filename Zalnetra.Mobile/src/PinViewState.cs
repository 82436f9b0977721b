/*
 * Four PIN screen states numbered from 1; default 0 names none.
 */
namespace Zalnetra.Mobile
{
    public enum PinViewState
    {
        EnterNewPin = 1,

        ReenterNewPin = 2,

        EnterPin = 3,
        
        EnterOldPin = 4
    }
}
