namespace Assets.Scripts.ASM
{
    /// <summary>Keeps the namespace that SceneManager imports; nothing in this build lives here.</summary>
    internal static class AsmPlaceholder
    {
    }
}
