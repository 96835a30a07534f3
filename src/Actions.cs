/*
 * Names three actions, with values counting up from zero.
 */
namespace MimeVia
{
    enum Actions
    {
        New = 0,
        Open,
        Upload,
    }
}
