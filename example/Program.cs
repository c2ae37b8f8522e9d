/*
 * Runs the library end to end and prints each result. A small manager subclass creates a sequence
 * by reflection and registers it. Begin and End then run its work and return the value it
 * completes with. Next come a status item for an online state and a user-access check. The HART
 * device ident info is written to a stream and read back, with its known types taken from the
 * protocol assembly beside the executable. Last, a communication reference is read from a connect
 * response for the HART protocol id.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FA.CommonUtil;
using FA.FrameCommon.SequenceManagement;
using FA.FrameCommon.Utility;
using FDT.Datatypes.Hart;
using Fdt.Dtm;
using Fdt.Dtm.Ui;

namespace FA.FrameCommon.Example
{
    /// <summary>
    /// Calls the library as a caller of it would, and prints what each call gives.
    /// </summary>
    internal class Program
    {
        private class ExampleSequenceManager : SequenceManager
        {
            public override Sequence CreateSequence(Type requestType)
            {
                // Activator passes the manager as the one constructor argument, so any requested
                // type needs a public constructor that takes an ISequenceManagement; otherwise
                // CreateInstance throws MissingMethodException.
                Sequence sequence = (Sequence)Activator.CreateInstance(requestType, this);
                // Registering under the sequence's id is what lets BeginSequence and
                // EndSequenceWithResult find it by that id. An id that was never saved makes them
                // throw SequenceNotFoundException.
                this.SaveSequence(sequence.SequenceId, sequence);
                return sequence;
            }
        }

        private class ReadTagSequence : Sequence
        {
            public ReadTagSequence(ISequenceManagement sequenceManager) : base(sequenceManager)
            {
            }

            /// <summary>
            /// Completing the generic AsyncResult&lt;object&gt; with a value is what hands "PT-101"
            /// to EndSequenceWithResult below.
            /// </summary>
            protected override void DoWork()
            {
                ((AsyncResult<object>)this.mAsyncResult).SetAsCompleted("PT-101");
            }
        }

        private static void Main()
        {
            ExampleSequenceManager manager = new ExampleSequenceManager();
            Sequence sequence = manager.CreateSequence(typeof(ReadTagSequence));
            // There is no callback and no state here. The work runs off this thread, and
            // EndSequenceWithResult waits for it.
            manager.BeginSequence(sequence.SequenceId, null, null);
            // End both returns the completed value and drops the sequence, so a second End with
            // the same id would throw SequenceNotFoundException.
            Console.WriteLine("Sequence result: {0}", manager.EndSequenceWithResult(sequence.SequenceId));

            FAStatusItem item = StatusInfoGenerator.FormulateStateInfo(OnlineState.ActiveUnchanged);
            Console.WriteLine("Online state item: {0}, indicator {1}, text {2}", item.StripName, item.IndicatorIndex, item.TextKey);
            Console.WriteLine("Guest may upload under option 111111111111: {0}", UserAccessUtility.GetUserAccess(FAUserLevel.Guest, "Upload", "111111111111"));

            string hartPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "FDT.Datatypes.Hart.dll");
            // The types named by the assembly-level attributes of the HART datatypes assembly
            // become the serializer's known types.
            List<Type> knownTypes = FrameSerializationHelper.GenerateKnownTypes(hartPath);
            HartDeviceIdentInfo identInfo = new HartDeviceIdentInfo { ProtocolPart = new HartProtocolDeviceIdentInfo { Tag = "PT-101" } };
            // The declared root is the base DeviceIdentInfo while the object is the HART subtype,
            // and the known types let it be written. The returned stream is read next exactly as
            // it is, without rewinding.
            MemoryStream stream = FrameSerializationHelper.WriteObjectToStreamEx(typeof(DeviceIdentInfo), knownTypes, identInfo);
            // The assembly path is passed as well, so the read has a place to find the HART types
            // if the given list lacks them.
            HartDeviceIdentInfo readBack = (HartDeviceIdentInfo)FrameSerializationHelper.ReadObjectFromStreamEx(typeof(DeviceIdentInfo), knownTypes, stream, hartPath);
            Console.WriteLine("HART device ident info read back: tag {0}", readBack.ProtocolPart.Tag);

            Guid hartProtocolId = new Guid("036D1498-387B-11D4-86E1-00E0987270B9");
            string connectResponse = "<ConnectResponse CommunicationReference=\"5f0c8a4e-2b7d-4c1a-9e36-0d8b7f2a1c55\" />";
            Console.WriteLine("Communication reference: {0}", TransformerUtility.GetCommunicationReference(hartProtocolId, connectResponse));
        }
    }
}
