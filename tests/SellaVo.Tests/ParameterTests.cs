/*
 * Checks that a connected device's parameter wrappers mirror the feature elements in the
 * GigEVisionCamera section of the file at StandInCamera.FilePath: one wrapper per feature, in file
 * order, typed by element name, and equal on every enumeration. Each device test connects through
 * PvDevice.CreateAndConnect to the GigE address in StandInCameras and disposes the device when
 * done. The event tests fire events with StandInCameras.GigE.SendEvent and inspect what the
 * OnEventGenICam handler receives. The Collection attribute keeps these tests from running in
 * parallel with other classes in the same xUnit collection.
 */
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Xunit;

namespace SellaVo.Tests;

[Collection("Stand-in cameras")]
public class ParameterTests
{
    /// <summary>The GigE Vision camera's feature elements, read from the stand-in file itself.</summary>
    private static List<XElement> Features => XDocument.Load(StandInCamera.FilePath).Root.Element("GigEVisionCamera").Elements().ToList();

    private static unsafe string Name(PvGenParameter aParameter) => Marshal.PvStringToString(&aParameter.GetThis()->mName);

    private static unsafe string Name(PvGenEnumEntry aEntry) => Marshal.PvStringToString(&aEntry.GetThis()->mName);

    [Fact]
    public void ParametersAreOneWrapperOfItsTypePerFeatureInOrderAndTheSameEachTime()
    {
        using (PvDevice device = PvDevice.CreateAndConnect(StandInCameras.GigE.mIPAddress))
        {
            List<PvGenParameter> parameters = device.Parameters.ToList();
            // An Enumeration element maps to PvGenEnum, hence the Replace: an Enumeration named
            // Gain is expected as "Enum Gain", and a PvGenEnum wrapper gives "Enum" once "PvGen"
            // is cut off.
            Assert.Equal(Features.Select(aFeature => aFeature.Name.LocalName.Replace("Enumeration", "Enum") + " " + (string)aFeature.Attribute("Name")),
                parameters.Select(aParameter => aParameter.GetType().Name.Substring("PvGen".Length) + " " + Name(aParameter)));
            // A second enumeration of Parameters must yield wrappers equal to the first, in the
            // same order.
            Assert.Equal(parameters, device.Parameters);
        }
    }

    [Fact]
    public void EnumerationYieldsItsEntries()
    {
        using (PvDevice device = PvDevice.CreateAndConnect(StandInCameras.GigE.mIPAddress))
        {
            // Single fails unless the file has exactly one enumeration feature.
            PvGenEnum enumeration = device.Parameters.OfType<PvGenEnum>().Single();
            Assert.Equal(Features.Single(aFeature => aFeature.Name == "Enumeration").Elements("Entry").Select(aEntry => (string)aEntry.Attribute("Name")),
                enumeration.Select(Name));
            Assert.Same(enumeration.First(), enumeration.GetEntryByIndex(0));
            // EntriesCount is one past the last valid index, so this lookup must throw rather than
            // return null.
            PvException exception = Assert.Throws<PvException>(() => enumeration.GetEntryByIndex(enumeration.EntriesCount));
            Assert.Equal(PvResultCode.INVALID_PARAMETER, exception.Result.Code);
        }
    }

    [Fact]
    public void GenICamEventCarriesTheWrappersOfTheFeaturesOfItsId()
    {
        List<XElement> features = Features;
        // The attribute is read as int and then narrowed to ushort, the event id type, taking the
        // id of the first feature that has one.
        ushort id = (ushort)(int)features.First(aFeature => aFeature.Attribute("Event") != null).Attribute("Event");
        using (PvDevice device = PvDevice.CreateAndConnect(StandInCameras.GigE.mIPAddress))
        {
            List<PvGenParameter> received = null;
            device.OnEventGenICam += (aDevice, aEventID, aChannel, aBlockID, aTimestamp, aData) => received = aData.ToList();
            StandInCameras.GigE.SendEvent(id, 0, 1, 2, new byte[0]);
            // Indexing features by the parameter's position relies on the one-to-one ordering the
            // first test checks.
            Assert.Equal(device.Parameters.Where((aParameter, aIndex) => (int?)features[aIndex].Attribute("Event") == id), received);
            // This rules out the equality above holding only because both sequences were empty.
            Assert.NotEmpty(received);
        }
    }

    [Fact]
    public void GenICamEventOfAnIdWithoutFeaturesHasANullList()
    {
        using (PvDevice device = PvDevice.CreateAndConnect(StandInCameras.GigE.mIPAddress))
        {
            int raised = 0;
            // Adding 1 for a null list and 100 otherwise means a total of 1 proves exactly one
            // raise, with a null list.
            device.OnEventGenICam += (aDevice, aEventID, aChannel, aBlockID, aTimestamp, aData) => raised += aData == null ? 1 : 100;
            // Id 1 must match no feature's Event attribute for this test to hold.
            StandInCameras.GigE.SendEvent(1, 0, 1, 2, new byte[0]);
            Assert.Equal(1, raised);
        }
    }

    [Fact]
    public unsafe void DisposingTheDeviceReleasesItsParameters()
    {
        PvDevice device = PvDevice.CreateAndConnect(StandInCameras.GigE.mIPAddress);
        PvGenParameter parameter = device.Parameters.Get(0);
        device.Dispose();
        // Disposing the device clears the wrapper's native pointer.
        Assert.True(parameter.GetThis() == null);
    }

    [Fact]
    public unsafe void InterfacesTypeTheirDeviceInfosByKind()
    {
        // Single requires each interface to report exactly one device.
        PvDeviceInfo gigE = new PvNetworkAdapter(StandInCamera.NetworkAdapter).Single();
        PvDeviceInfo usb3 = new PvUSBHostController(StandInCamera.USBHostController).Single();
        Assert.IsType<PvDeviceInfoGEV>(gigE);
        Assert.Equal(StandInCameras.GigE.mName, gigE.DisplayID);
        Assert.IsType<PvDeviceInfoU3V>(usb3);
        Assert.Equal(StandInCameras.USB3.mName, usb3.DisplayID);
    }
}
