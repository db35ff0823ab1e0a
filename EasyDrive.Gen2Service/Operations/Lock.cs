using System;

namespace EasyDrive.Gen2Service.Operations {
  /*Static class used to perform modbus transactions in a serial manner*/
  public static class Lock {
      /// <summary>
      /// One shared instance. Any code that locks on it is serialised against every other user of
      /// the same object.
      /// </summary>
      public static Object LockObject = new object();
  }
}
