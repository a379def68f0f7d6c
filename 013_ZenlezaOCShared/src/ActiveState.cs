/*
 * Three-way status whose values start at one, so zero matches no member.
 */
namespace Zenleza.OC.Shared
{
    public enum ActiveState { Active = 1, Inactive = 2, Indeterminate = 3 };
}
