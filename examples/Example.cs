/*
 * Opens the transceiver on the interface named by the first argument, writes three bytes under tag
 * 0x10 and reads them back, then sends the file named second under tag 0x20 and reads it back into
 * a ".read" copy.
 */
#:project ../src/Nova.SILayer.FourthGenerationNetworkLayer.csproj
using System;
using System.IO;
using Nova.SILayer.FourthGenerationNetworkLayer;

// Example <interface> <file>
Transceiver.Instance.Open(args[0]);
FourthGenerationNetworkLayerService service = FourthGenerationNetworkLayerServiceContext.Instance.GetService();
Console.WriteLine("SendDataCmd: " + service.SendDataCmd(0x10, 0, "0A0B0C"));
Console.WriteLine("ReadDataCmd: " + service.ReadDataCmd(0x10, 0, 3));
Console.WriteLine("SendFileNoCompare: " + FourthGenerationNetworkLayerServiceDefaultImpl.Instance.SendFileNoCompare(args[1], 0x20));
int length = (int)new FileInfo(args[1]).Length;
Console.WriteLine("ReadFileNoCompare: " + FourthGenerationNetworkLayerServiceDefaultImpl.Instance.ReadFileNoCompare(args[1] + ".read", 0x20, 0, length));
