/*
 * Binds UInt16Operation to the DioSelection register, so it is read or written as one scaled
 * value.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations {
  public class DigitalIoSelectionOperation : UInt16Operation {
    public DigitalIoSelectionOperation(IRegisterDefinitions regDefs)
      : base(regDefs.DioSelection) {
    }
  }
}
