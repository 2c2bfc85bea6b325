/*
 * The two display languages the updater picks its prompt text from.
 */
namespace Update
{
    public enum LanguageType
    {
        Chinese,
        English
    }
}
