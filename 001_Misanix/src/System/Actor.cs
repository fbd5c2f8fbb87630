/*
 * Static entry points: one shared Public and one shared Me instance per app domain.
 */
namespace System
{
    public static class Actor
    {
        public static readonly Public Public = new Public();

        public static readonly Me Me = new Me();
    }
}
