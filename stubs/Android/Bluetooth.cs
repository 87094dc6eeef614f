// Stand-in for Android.Bluetooth: the device's paired devices; a socket to one of them carries bytes
// to the remote device and brings back what it answers.
using System;
using System.Collections.Generic;
using System.IO;

namespace Android.Bluetooth
{
    public class BluetoothAdapter : Java.Lang.Object
    {
        /// <summary>
        /// DefaultAdapter is never null in this stub, unlike Android, which gives null on a device
        /// that has no Bluetooth.
        /// </summary>
        public static BluetoothAdapter DefaultAdapter { get; } = new BluetoothAdapter();

        /// <summary>
        /// IsEnabled can be set here, and nothing else in this stub reads it, so a disabled adapter
        /// still connects; on Android it is read-only and reflects the radio's real state.
        /// </summary>
        public bool IsEnabled { get; set; } = true;

        /// <summary>The paired devices; the host pairs a device by adding it.</summary>
        public ICollection<BluetoothDevice> BondedDevices { get; } = new List<BluetoothDevice>();
    }

    public class BluetoothDevice : Java.Lang.Object
    {
        private readonly Func<byte[], byte[]> remote;

        /// <param name="remote">The remote device: takes the bytes sent and returns its answer (may be empty).</param>
        public BluetoothDevice(string name, string address, Func<byte[], byte[]> remote)
        {
            Name = name;
            Address = address;
            this.remote = remote;
        }

        public string Name { get; }
        public string Address { get; }

        /// <summary>
        /// The uuid is ignored and every call returns a new socket to the same remote, unlike
        /// Android, which uses the UUID to look up the service on the remote device.
        /// </summary>
        public BluetoothSocket CreateRfcommSocketToServiceRecord(Java.Util.UUID uuid) => new BluetoothSocket(this, remote);

        public override string ToString() => Address;
    }

    public class BluetoothSocket : Java.Lang.Object
    {
        private readonly Func<byte[], byte[]> remote;
        private readonly MemoryStream received = new MemoryStream();
        private long readPosition;

        internal BluetoothSocket(BluetoothDevice device, Func<byte[], byte[]> remote)
        {
            RemoteDevice = device;
            this.remote = remote;
            OutputStream = new Outgoing(this);
            InputStream = new Incoming(this);
        }

        public BluetoothDevice RemoteDevice { get; }
        public bool IsConnected { get; private set; }
        public Stream OutputStream { get; }
        public Stream InputStream { get; }

        /// <summary>A device out of reach (its remote throws IOException at the empty hello) fails the connect.</summary>
        public void Connect()
        {
            remote(Array.Empty<byte>());
            IsConnected = true;
        }
        /// <summary>
        /// Close only clears the flag, so reads still return answers already buffered, unlike
        /// Android, where the streams throw IOException once the socket is closed.
        /// </summary>
        public void Close() => IsConnected = false;

        private void Send(byte[] data)
        {
            if (!IsConnected) throw new IOException("socket closed");
            byte[] answer = remote(data);
            if (answer == null || answer.Length == 0) return;
            lock (received)
            {
                received.Seek(0, SeekOrigin.End);
                received.Write(answer, 0, answer.Length);
            }
        }

        private int Receive(byte[] buffer, int offset, int count)
        {
            lock (received)
            {
                received.Position = readPosition;
                int n = received.Read(buffer, offset, count);
                readPosition += n;
                return n;
            }
        }

        private int Pending { get { lock (received) return (int)(received.Length - readPosition); } }

        private class Outgoing : Stream
        {
            private readonly BluetoothSocket socket;
            public Outgoing(BluetoothSocket socket) { this.socket = socket; }
            public override void Write(byte[] buffer, int offset, int count)
            {
                var data = new byte[count];
                Array.Copy(buffer, offset, data, 0, count);
                socket.Send(data);
            }
            public override void Flush() { }
            public override bool CanRead => false;
            public override bool CanSeek => false;
            public override bool CanWrite => true;
            public override long Length => throw new NotSupportedException();
            public override long Position { get => throw new NotSupportedException(); set => throw new NotSupportedException(); }
            public override int Read(byte[] buffer, int offset, int count) => throw new NotSupportedException();
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
        }

        private class Incoming : Stream
        {
            private readonly BluetoothSocket socket;
            public Incoming(BluetoothSocket socket) { this.socket = socket; }
            /// <summary>
            /// With nothing pending this returns 0 at once, unlike Android, where a read blocks
            /// until the remote sends data.
            /// </summary>
            public override int Read(byte[] buffer, int offset, int count) => socket.Receive(buffer, offset, count);
            public override long Length => socket.Pending;
            public override void Flush() { }
            public override bool CanRead => true;
            public override bool CanSeek => false;
            public override bool CanWrite => false;
            public override long Position { get => 0; set => throw new NotSupportedException(); }
            public override long Seek(long offset, SeekOrigin origin) => throw new NotSupportedException();
            public override void SetLength(long value) => throw new NotSupportedException();
            public override void Write(byte[] buffer, int offset, int count) => throw new NotSupportedException();
        }
    }
}

namespace Java.Util
{
    public class UUID : Java.Lang.Object
    {
        private readonly string value;
        private UUID(string value) { this.value = value; }
        public static UUID FromString(string value) => new UUID(value);
        public override string ToString() => value;
    }
}
