/*
 * Event arguments carrying barcode data and its type, fixed at construction because both
 * properties are read-only.
 */
using System;

namespace PelteRix.Models.DataWedge
{
    public class StatusEventArgs :  EventArgs
    {
        private string barcodeData;
        private string barcodeType;
        
        /// <summary>
        /// Values are stored exactly as given, including null.
        /// </summary>
        public StatusEventArgs(string dataIn, string barcodeTypeIn)
        {
            this.barcodeData = dataIn;
            this.barcodeType = barcodeTypeIn;
        }

        public string Data
        {
            get { return this.barcodeData; }
        }

        public string BarcodeType
        {
            get { return this.barcodeType; }
        }

    }
}
