/*
 * Declares a void delegate type that takes no arguments, for plain events.
 */
namespace FennoLia
{
    public delegate void EmptyEventHandler();
}
