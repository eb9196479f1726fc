/*
 * Passes each received file to OnFileReceiveAction on a thread-pool task. When no action is set,
 * the call does nothing; an exception from the action surfaces at the await. The originator
 * message id is accepted but not forwarded.
 */
using BelmeLor.DICOM.IO;
using System;
using System.Threading.Tasks;

namespace BelmeLor.DICOM.Network.SCP
{
    public class CStoreFilerReceiver
    {
        private Action<int, string, DcmFile> _onFileReceiveAction;

        public Action<int, string, DcmFile> OnFileReceiveAction
        {
            get { return this._onFileReceiveAction; }
            set { this._onFileReceiveAction = value; }
        }

        public async Task OnFileReceiveAync(int clientId, string originatorAE, ushort? originatorMsgID, DcmFile file)
        {
            await Task.Run(() =>
            {
                OnFileReceiveAction?.Invoke(clientId, originatorAE, file);
            });
        }

    }
}
