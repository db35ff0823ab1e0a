using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.ViewModels
{
    public interface IValveConfigurationViewModel
    {
        ControlMethod ActiveControlMethod { get; }

        DiffableProperty<ControlMethod> ControlMethod { get; }
    }
}
