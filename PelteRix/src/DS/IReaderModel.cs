/*
 * Declares control of a Zebra RFID reader through its Api3 types: connecting plainly,
 * asynchronously or with a session and inventory state, disconnecting, checking the connection,
 * setting RF attenuation, starting and ending inventory, and writing tag memory.
 */
using System;
using System.Collections.Generic;
using Com.Zebra.Rfid.Api3;
using PelteRix.Models.Encoding;
using System.Threading.Tasks;

namespace PelteRix.DS
{
    public interface IReaderModel
    {
        IList<ReaderDevice> ConnectReader();
        Task<IList<ReaderDevice>> ConnectReaderAsync();
        IList<ReaderDevice> ConnectReader(SESSION session, INVENTORY_STATE inventoryState); 
        void DisconnectReader();
        bool IsReaderConnected();
        bool ChangeRFAttenuation(int powerIndex);
        bool BeginInventory();
        void EndInventory();
        TagWriteResult AccessOperationsWriteClicked(string tagPattern, string password, MEMORY_BANK memoryBankParam, int offset, string accessData);
    }
}
