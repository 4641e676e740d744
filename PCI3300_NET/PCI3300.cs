/*
 * Wraps the native PCI3300.dll driver so .NET code can open a PCI3300 board, read pressure
 * channels, drive digital I/O and receive board interrupts as .NET events. DllImport holds the raw
 * P/Invoke declarations. PCI3300 is the object-level wrapper: OpenBoard checks the board count,
 * opens a board by index and returns an instance that holds the native handle, and each instance
 * method forwards that handle to one native call. Interrupts flow from the driver into
 * InterruptFunction, which copies the native payload into a double array and raises
 * ReadEventReceived or ScanEventReceived depending on the source bits. Interrupts only arrive
 * after SetBoardIntRoutine registers the callback.
 */
using System;
using System.Runtime.InteropServices;

namespace PCI3300_NET
{
    /// <summary>
    /// Static P/Invoke entry points into PCI3300.dll. Each returns a short status code that the
    /// PCI3300 wrapper passes through unchanged, widened to int. Per-board calls take the handle
    /// produced by i_PCI3300_OpenBoardViaIndex or i_PCI3300_OpenBoardViaIdentifier as their first
    /// argument.
    /// </summary>
    public class DllImport
    {
        //Declaration for exported functions in DLL
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_GetNumberOfBoards(out byte pb_NbrOfBoards);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_GetBoardInformation(byte b_BoardIndex, UInt32 dw_IdentifierStringSize, Byte[] pc_Identifier, out UInt32 pdw_UINumber, out UInt32 pdw_DeviceNumber, out UInt32 pdw_BusNumber, out UInt32 pdw_BaseAddress0, out UInt32 pdw_BaseAddress1, out UInt32 pdw_BaseAddress2, out UInt32 pdw_BaseAddress3, out Byte pb_Interrupt);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_OpenBoardViaIndex(byte b_BoardIndex, out IntPtr ph_DeviceHandle);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_OpenBoardViaIdentifier(Byte[] pc_Identifier, out IntPtr ph_DeviceHandle);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_CloseBoard(IntPtr h_DeviceHandle);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_GetDLLVersion(out int pdw_Version);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_GetDeviceDriverVersion(IntPtr h_DeviceHandle, out int pdw_Version);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern IntPtr pc_PCI3300_GetLastError(IntPtr h_DeviceHandle);
        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.Cdecl)]
        public delegate void InterruptFunctionEventHandler(IntPtr handle, byte overflow, uint source, uint mask, IntPtr args, uint argsSize);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_SetBoardIntRoutine(IntPtr h_DeviceHandle, [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.FunctionPtr)] InterruptFunctionEventHandler interruptFunction);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_ResetBoardIntRoutine(IntPtr h_DeviceHandle);

        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_InitPressureChannel(IntPtr deviceHandle, byte channel);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_Read1PressureChannel(IntPtr deviceHandle, byte moduleIndex, byte channelMask, byte gain, UInt32 dataFormat, double offsetVoltage, double sensorSensibility, UInt32 convertingTime, byte interrupt, out double channelValue);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_InitScanModuleAcquisitionSensor(IntPtr deviceHandle, byte moduleIndex);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_InitAndStartScanModuleAcquisition(IntPtr deviceHandle, byte moduleIndex, UInt32 convertingTime, byte delayMode, UInt16 delayTime, UInt16 delayUnit, byte acquisitionMode, byte extTriggerMode);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_StopScanModuleAcquisition(IntPtr deviceHandle, byte moduleIndex);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_GetModuleAcquisitionStatus(IntPtr deviceHandle, byte moduleIndex, out UInt32 status);
        /// <summary>
        /// Pure value conversion with no device handle, so it does not depend on an open board.
        /// </summary>
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_ConvertAnalogToPressure(double analogValue, double sensorOffset, double sensorSensibility, out double pressureValue);

        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_Read1DigitalInput(IntPtr deviceHandle, byte channel, out byte value);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_Read4DigitalInputs(IntPtr deviceHandle, out byte value);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_Set1DigitalOutputOn(IntPtr deviceHandle, byte channel);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_Set1DigitalOutputOff(IntPtr deviceHandle, byte channel);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_Set3DigitalOutputsOn(IntPtr deviceHandle, byte mask);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_Set3DigitalOutputsOff(IntPtr deviceHandle, byte mask);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_SetDigitalOutputMemoryOn(IntPtr deviceHandle);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_SetDigitalOutputMemoryOff(IntPtr deviceHandle);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_Get1DigitalOutputStatus(IntPtr deviceHandle, byte channel, out byte outputsStatus);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_Get3DigitalOutputsStatus(IntPtr deviceHandle, out byte outputsStatus);
        [System.Runtime.InteropServices.DllImport("PCI3300.dll")]
        public static extern short i_PCI3300_GetNumberOfModules(IntPtr deviceHandle, out uint numberOfModules);
    }

    public class DmaEventArgs
    {
        public bool fifoOverflow;
        public uint interruptMask;
        public uint size;
    }

    public class TimerEventArgs
    {
        public bool fifoOverflow;
        public uint interruptMask;
    }

    public class EndOfSequenceEventArgs
    {
        public bool fifoOverflow;
        public uint interruptMask;
        public uint size;
        public uint[] args;
    }

    /// <summary>
    /// Instances exist only through OpenBoard, because the constructor is private, so every
    /// instance starts with a handle that opened successfully.
    /// </summary>
    public class PCI3300
    {
        public delegate void ReadEventHandler(object source);
        public event ReadEventHandler ReadEventReceived;
        /// <summary>
        /// Receives the interrupt payload already decoded into doubles; argsSize equals
        /// args.Length.
        /// </summary>
        public delegate void ScanEventHandler(IntPtr handle, byte overflow, uint mask, double[] args, uint argsSize);
        public event ScanEventHandler ScanEventReceived;

        /// <summary>
        /// Board index given to OpenBoard, or -1 before it is set and after finalization.
        /// </summary>
        private int index;
        /// <summary>
        /// Native device handle passed to every per-board call; IntPtr.Zero means no board.
        /// </summary>
        private IntPtr handle;
        /// <summary>
        /// Holds the callback delegate for the object's lifetime so the function pointer handed to
        /// the driver by SetBoardIntRoutine keeps pointing at a live delegate.
        /// </summary>
        private DllImport.InterruptFunctionEventHandler interruptFunctionHandler;

        PCI3300()
        {
            index = -1;
            handle = IntPtr.Zero;

            // The delegate is created once here and reused, so every SetBoardIntRoutine call
            // registers the same instance.
            this.interruptFunctionHandler = InterruptFunction;
            GC.KeepAlive(interruptFunctionHandler);
        }

        /// <summary>
        /// Closes the native board when the wrapper is collected; there is no explicit close
        /// method, so the board stays open until then.
        /// </summary>
        ~PCI3300()
        {
            DllImport.i_PCI3300_CloseBoard(handle);
            index = -1;
            handle = IntPtr.Zero;
        }

        /// <summary>
        /// Returns null instead of throwing on any failure, and writes the reason to the console,
        /// so callers must check for null.
        /// </summary>
        public static PCI3300 OpenBoard(int index)
        {
            int boardCount;
            IntPtr handle = IntPtr.Zero;
            boardCount = PCI3300.GetBoardCount();
            if (boardCount == -1)
            {
                Console.WriteLine("GetBoardCount failed!");
                return null;
            }

            // Besides rejecting bad indexes, this check keeps the byte cast below safe: boardCount
            // is at most 255, so a valid index always fits in a byte without wrapping.
            if ((index < 0) || (index >= boardCount))
            {
                Console.WriteLine("Invalid index!");
                return null;
            }

            if (DllImport.i_PCI3300_OpenBoardViaIndex((byte)index, out handle) != 0)
            {
                Console.WriteLine("i_PCI3300_OpenBoardViaIndex failed!");
                return null;
            }

            // The object initializer can set the private fields because it runs inside the class;
            // it runs after the constructor, replacing its -1 and IntPtr.Zero.
            return new PCI3300() { index = index, handle = handle };
        }

        /// <summary>
        /// Uses -1 as the failure value, which cannot clash with a real count of 0 to 255.
        /// </summary>
        public static int GetBoardCount()
        {
            byte count = 0;
            if (DllImport.i_PCI3300_GetNumberOfBoards(out count) != 0)
            {
                return -1;
            }
            return count;
        }

        /// <summary>
        /// PtrToStringAnsi copies the native text up to its null terminator and returns null if the
        /// driver returns IntPtr.Zero.
        /// </summary>
        public string GetLastError()
        {
            return Marshal.PtrToStringAnsi(DllImport.pc_PCI3300_GetLastError(handle));
        }

        protected virtual void OnReadEventReceived()
        {
            // The null check avoids invoking an event that has no subscribers; the event is read
            // once, since a handler may be removed on another thread meanwhile.
            ReadEventHandler handler = ReadEventReceived;
            if (handler != null)
            {
                handler(this);
            }
        }

        /// <summary>
        /// Reads the event into a local before the null check, for the same reason as
        /// OnReadEventReceived.
        /// </summary>
        protected virtual void OnScanEventReceived(IntPtr handle, byte overflow, uint mask, double[] args, uint argsSize)
        {
            ScanEventHandler handler = ScanEventReceived;
            if (handler != null)
            {
                handler(handle, overflow, mask, args, argsSize);
            }
        }

        /// <summary>
        /// Runs on whatever thread the driver uses for the callback, so subscribers run there too.
        /// The payload is decoded first, even when only the read event fires.
        /// </summary>
        private void InterruptFunction(IntPtr handle, byte overflow, uint source, uint mask, IntPtr args, uint argsSize)
        {
            // Each value is 8 bytes. For argsSize 3, 24 bytes are copied and doubles are read at
            // offsets 0, 8 and 16. With argsSize 0 both arrays are empty and nothing is copied.
            byte[] bArgs = new byte[argsSize * 8];
            double[] doubleArgs = new double[argsSize];
            Marshal.Copy(args, bArgs, 0, (int)argsSize * 8);
            for (int i = 0; i < argsSize; i++)
            {
                // BitConverter uses the machine's byte order, which matches the native doubles
                // written on the same machine.
                doubleArgs[i] = BitConverter.ToDouble(bArgs, i * 8);
            }

            // Bit 0 of source selects the read event and bit 1 the scan event. Both tests are
            // independent, so source 3 raises the read event first and then the scan event.
            if ((source & (1)) != 0)
            {
                OnReadEventReceived();
            }
            if ((source & (1 << 1)) != 0)
            {
                OnScanEventReceived(handle, overflow, mask, doubleArgs, argsSize);
            }
        }

        /// <summary>
        /// Must be called after OpenBoard before any event can be raised; ResetBoardIntRoutine
        /// detaches it again.
        /// </summary>
        public int SetBoardIntRoutine()
        {
            return DllImport.i_PCI3300_SetBoardIntRoutine(handle, interruptFunctionHandler);
        }

        public int ResetBoardIntRoutine()
        {
            return DllImport.i_PCI3300_ResetBoardIntRoutine(handle);
        }

        public int InitPressureChannel(byte channel)
        {
            return DllImport.i_PCI3300_InitPressureChannel(handle, channel);
        }

        /// <summary>
        /// All parameters go straight through to the driver; channelValue is filled by the native
        /// call.
        /// </summary>
        public int Read1PressureChannel(byte moduleIndex, byte channelIndex, byte gain, UInt32 dataFormat, double sensorOffset, double sensorSensibility, UInt32 convertingTime, byte interrupt, out double channelValue)
        {
            return DllImport.i_PCI3300_Read1PressureChannel(handle, moduleIndex, channelIndex, gain, dataFormat, sensorOffset, sensorSensibility, convertingTime, interrupt, out channelValue);
        }

        public int InitAndStartScanModuleAcquisition(byte moduleIndex, UInt32 convertingTime, byte delayMode, UInt16 delayTime, UInt16 delayUnit, byte acquisitionMode, byte extTriggerMode)
        {
            return DllImport.i_PCI3300_InitAndStartScanModuleAcquisition(handle, moduleIndex, convertingTime, delayMode, delayTime, delayUnit, acquisitionMode, extTriggerMode);
        }

        public int StopScanModuleAcquisition(byte moduleIndex)
        {
            return DllImport.i_PCI3300_StopScanModuleAcquisition(handle, moduleIndex);
        }

        public int GetModuleAcquisitionStatus(byte moduleIndex, out UInt32 status)
        {
            return DllImport.i_PCI3300_GetModuleAcquisitionStatus(handle, moduleIndex, out status);
        }

        /// <summary>
        /// Uses no handle, so the result does not depend on which board this instance wraps.
        /// </summary>
        public int ConvertAnalogToPressure(double analogValue, double sensorOffset, double sensorSensibility, out double pressureValue)
        {
            return DllImport.i_PCI3300_ConvertAnalogToPressure(analogValue, sensorOffset, sensorSensibility, out pressureValue);
        }

        public int Read1DigitalInput(byte channel, out byte value)
        {
            return DllImport.i_PCI3300_Read1DigitalInput(handle, channel, out value);
        }

        /// <summary>
        /// All input states come back together in one byte rather than one call per channel.
        /// </summary>
        public int Read4DigitalInputs(out byte value)
        {
            return DllImport.i_PCI3300_Read4DigitalInputs(handle, out value);
        }

        public int Set1DigitalOutputOn(byte channel)
        {
            return DllImport.i_PCI3300_Set1DigitalOutputOn(handle, channel);
        }

        public int Set1DigitalOutputOff(byte channel)
        {
            return DllImport.i_PCI3300_Set1DigitalOutputOff(handle, channel);
        }

        /// <summary>
        /// mask selects several outputs in one call, unlike Set1DigitalOutputOn which takes a
        /// single channel.
        /// </summary>
        public int Set3DigitalOutputsOn(byte mask)
        {
            return DllImport.i_PCI3300_Set3DigitalOutputsOn(handle, mask);
        }

        public int Set3DigitalOutputsOff(byte mask)
        {
            return DllImport.i_PCI3300_Set3DigitalOutputsOff(handle, mask);
        }

        /// <summary>
        /// Takes only the handle, so it sets a board-wide state rather than a single channel.
        /// </summary>
        public int SetDigitalOutputMemoryOn()
        {
            return DllImport.i_PCI3300_SetDigitalOutputMemoryOn(handle);
        }

        public int SetDigitalOutputMemoryOff()
        {
            return DllImport.i_PCI3300_SetDigitalOutputMemoryOff(handle);
        }

        public int Get1DigitalOutputStatus(byte channel, out byte outputsStatus)
        {
            return DllImport.i_PCI3300_Get1DigitalOutputStatus(handle, channel, out outputsStatus);
        }

        public int Get3DigitalOutputsStatus(out byte outputsStatus)
        {
            return DllImport.i_PCI3300_Get3DigitalOutputsStatus(handle, out outputsStatus);
        }

        /// <summary>
        /// numberOfModules is written by the driver; check the returned status before using it.
        /// </summary>
        public int GetNumberOfModules(out uint numberOfModules)
        {
            return DllImport.i_PCI3300_GetNumberOfModules(handle, out numberOfModules);
        }

    }
}
