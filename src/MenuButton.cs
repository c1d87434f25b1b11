/*
 * Declares MenuButton, an empty public class with no members.
 */
namespace Six_Sided_Sanctuary
{
    public class MenuButton
    {
    }
}
