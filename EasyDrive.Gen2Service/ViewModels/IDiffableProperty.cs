using System.ComponentModel;

namespace EasyDrive.Gen2Service.ViewModels
{
    /// <summary>
    /// The untyped side of DiffableProperty that DifferencesService and SetupDiffableProperties use.
    /// </summary>
    public interface IDiffableProperty : INotifyPropertyChanged
    {
        string PropertyName { get; set; }

        string DisplayName { get; set; }

        string ToolTip { get; set; }

        bool HasChanged { get; }

        void RevertDiff();
    }
}
