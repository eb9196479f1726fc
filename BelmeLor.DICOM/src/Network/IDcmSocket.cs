namespace BelmeLor.DICOM.Network
{
    using System.Net.Sockets;

    /// <summary>
    /// Defines an interface of DICOM socket which will be used for sending/receiving DICOM messages over TCP network stream.
    /// </summary>
    public interface IDcmSocket
    {
        #region Public Properties

        /// <summary>
        /// Gets the status if the connection is established or not.
        /// </summary>
        bool Connected { get; }

        /// <summary>
        /// Gets or sets the receiving time-out value(seconds)
        /// </summary>
        int RcvTimeOut { get; set; }

        /// <summary>
        /// Gets or sets the sending time-out value(seconds)
        /// </summary>
        int SndTimeOut { get; set; }

        /// <summary>
        /// Gets or sets remote host's address, where the connections will be connected.
        /// </summary>
        string Host { get; set; }

        /// <summary>
        /// Gets or sets remote port number to connect
        /// </summary>
        int Port { get; set; }

        #endregion Public Properties

        #region Public Methods

        /// <summary>
        /// Connects the <see cref="IDcmSocket"/> to <see cref="Host"/> over <see cref="Port"/>.
        /// </summary>
        void Connect();

        /// <summary>
        /// Disconnects the <see cref="IDcmSocket"/> from <see cref="Host"/>
        /// </summary>
        void Close();

        /// <summary>
        /// Gets network stream object to send/receive DICOM messages.
        /// </summary>
        /// <returns>Result <see cref="NetworkStream"/> object</returns>
        NetworkStream GetStream();

        #endregion Public Methods
    }
}
