namespace AlsaVel.Configuration
{
    /** Handler of undo/redo availability changes */
    public delegate void UndoRedoAvailable(ConfigurationMap configurationMap, bool canUndo, bool canRedo);
}
