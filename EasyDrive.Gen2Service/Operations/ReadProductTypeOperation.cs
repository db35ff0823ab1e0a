/*
 * Binds UInt16Operation to the ProductType register, so it is read as one scaled value.
 */
using EasyDrive.Gen2Service.Utils;

namespace EasyDrive.Gen2Service.Operations {
  public class ReadProductTypeOperation : UInt16Operation {
    public ReadProductTypeOperation(IRegisterDefinitions regDefs)
      : base(regDefs.ProductType) {
    }  
  }
}
