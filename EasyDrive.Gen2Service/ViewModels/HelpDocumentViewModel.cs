/*
 * Chooses which embedded help document to show for the current valve and reports when the help
 * area should be visible. HelpDocumentViewModel builds six static documents from resource bytes
 * and offers them as a list. It re-selects ActiveHelpDocument whenever the valve-type view model
 * raises a change. It re-announces IsVisible whenever the license or firmware view model raises a
 * change. HelpDocument pairs a title with file bytes, and DisplayNameAndToolTip pairs two strings.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace EasyDrive.Gen2Service.ViewModels
{
    public class HelpDocumentViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Static, so every view model instance shares these exact objects, which lets the setters'
        /// reference checks detect a repeated selection.
        /// </summary>
        private static readonly HelpDocument D4Gen2 = new HelpDocument("D4-Gen2", Properties.Gen2ServiceResources.Gen2D4);
        private static readonly HelpDocument D3Gen2 = new HelpDocument("D3-Gen2", Properties.Gen2ServiceResources.Gen2D3);
        private static readonly HelpDocument D4Gen1 = new HelpDocument("D4-Gen1", Properties.Gen2ServiceResources.Gen1D4);
        private static readonly HelpDocument D3Gen1 = new HelpDocument("D3-Gen1", Properties.Gen2ServiceResources.Gen1D3);
        private static readonly HelpDocument Standalone = new HelpDocument("200L", Properties.Gen2ServiceResources.Standalone);
        private static readonly HelpDocument Rpu = new HelpDocument("RPU-100", Properties.Gen2ServiceResources.RPU100);

        private readonly IValveTypeViewModel _valveTypeViewModel;
        private readonly Licensing.ViewModels.UpgradeLicenseViewModel _upgradeLicenseViewModel;
        private readonly UpdateFirmwareViewModel _updateFirmwareViewModel;

        private List<HelpDocument> _helpDocuments;
        private HelpDocument _activeHelpDocument;

        public event PropertyChangedEventHandler PropertyChanged;

        public List<HelpDocument> HelpDocuments
        {
            get => _helpDocuments;
            private set
            {
                if (_helpDocuments == value)
                    return;

                _helpDocuments = value;
                OnPropertyChanged(nameof(HelpDocuments));
            }
        }

        public HelpDocument ActiveHelpDocument
        {
            get => _activeHelpDocument;
            set
            {
                // Reference comparison: choosing D4Gen1 twice in a row raises PropertyChanged only
                // once.
                if (_activeHelpDocument == value)
                    return;

                _activeHelpDocument = value;
                OnPropertyChanged(nameof(ActiveHelpDocument));
            }
        }

        /// <summary>
        /// True only when neither the license-management nor the firmware-update panel is shown; it
        /// has no backing field, so changes are announced from the constructor's handlers.
        /// </summary>
        public Boolean IsVisible => !_upgradeLicenseViewModel.ManageLicensesVisible && !_updateFirmwareViewModel.ManageFirmwareUpdateVisible;

        public HelpDocumentViewModel(IValveTypeViewModel valveTypeViewModel, Licensing.ViewModels.UpgradeLicenseViewModel upgradeLicenseViewModel, UpdateFirmwareViewModel updateFirmwareViewModel)
        {
            _upgradeLicenseViewModel = upgradeLicenseViewModel;
            // Any property change on the license view model, whichever property it is, raises
            // IsVisible so bindings re-read it.
            _upgradeLicenseViewModel.PropertyChanged += (sender, args) => { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisible)));};
            _updateFirmwareViewModel = updateFirmwareViewModel;
            _updateFirmwareViewModel.PropertyChanged += (sender, args) => { PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(IsVisible)));};
            _valveTypeViewModel = valveTypeViewModel;
            // The constructor never calls UpdateActiveHelpDocument, so ActiveHelpDocument stays
            // null until the valve view model first raises a change or a caller sets or updates
            // it.
            _valveTypeViewModel.PropertyChanged += (sender, args) => UpdateActiveHelpDocument();

            // D4Gen2 comes first because the fallback branch in UpdateActiveHelpDocument takes the
            // first entry.
            HelpDocuments = new List<HelpDocument>() { D4Gen2, D3Gen2, D4Gen1, D3Gen1, Standalone, Rpu };
        }

        public void UpdateActiveHelpDocument()
        {
            var valveGen = _valveTypeViewModel.ValveGen;
            var valveType = _valveTypeViewModel.ValveTypeProp.OriginalValue;


            // Generation is matched by exact string. For example, "Gen2" with D3 selects D3Gen2,
            // and the four standalone valve types select Standalone whatever the generation. Any
            // other case, such as "Gen3" with D4, falls back to D4Gen2. Rpu is never chosen here
            // and can only be set through ActiveHelpDocument.
            if (valveGen == "Gen1" && valveType == Operations.ValveType.D4)
                ActiveHelpDocument = D4Gen1;
            else if (valveGen == "Gen1" && valveType == Operations.ValveType.D3)
                ActiveHelpDocument = D3Gen1;
            else if (valveGen == "Gen2" && valveType == Operations.ValveType.D4)
                ActiveHelpDocument = D4Gen2;
            else if (valveGen == "Gen2" && valveType == Operations.ValveType.D3)
                ActiveHelpDocument = D3Gen2;
            else if (valveType == Operations.ValveType.StandaloneStopToStop || valveType == Operations.ValveType.StandaloneFixed050 || valveType == Operations.ValveType.StandaloneFixed062 || valveType == Operations.ValveType.StandaloneFixed075)
                ActiveHelpDocument = Standalone;
            else
                ActiveHelpDocument = HelpDocuments.FirstOrDefault();

        }

        /// <summary>
        /// Virtual so a subclass can change how notifications are raised; the property setters
        /// route through it.
        /// </summary>
        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

    }

    /// <summary>
    /// Title and bytes are set once in the constructor and cannot be reassigned from outside.
    /// </summary>
    public class HelpDocument
    {
        public string Title { get; private set; }
        public Byte[] FileBytes { get; private set; }

        public HelpDocument(string title, Byte[] fileBytes)
        {
            Title = title;
            FileBytes = fileBytes;
        }
    }

    public class DisplayNameAndToolTip
    {
        public string DisplayName { get; set;}
        public string ToolTip { get; set;}
        public DisplayNameAndToolTip(string displayName,string toolTip )
        {
            DisplayName = displayName;
            ToolTip = toolTip;
        }
    }
}
