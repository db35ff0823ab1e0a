using System.ComponentModel;

namespace EasyDrive.Gen2Service.ViewModels
{
    public interface IValveTypeViewModel : INotifyPropertyChanged
    {
        DiffableProperty<Operations.ValveType> ValveTypeProp { get; }

        string ValveGen { get; }

        bool ValveTypeIsStandalone { get; }

        string ValveTypeString { get; }

        bool WriteValveType();
    }
}
