/*
 * A single-method contract for objects that can return to their reset state.
 */
namespace RenbeVik
{
    public interface IResettable
    {
        void Reset();
    }
}
