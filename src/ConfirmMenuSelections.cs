/*
 * Two confirm-menu choices: No has value zero and Yes has one.
 */
namespace StarSwipe
{
    public enum ConfirmMenuSelections
    {
        No,
        Yes,
    }
}
