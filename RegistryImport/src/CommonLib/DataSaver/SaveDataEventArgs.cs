/*
 * Carries the row list passed to save-data handlers; the field keeps the reference it is given.
 */
using System;
using System.Collections;
using System.Collections.Generic;

namespace RegistryImport.CommonLib.DataSaver
{
    public class SaveDataEventArgs : EventArgs
    {
        public readonly IList<object> data;

        public SaveDataEventArgs(IList<object> data)
        {
            this.data = data;
        }
    }
}
