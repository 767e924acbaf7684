/*
 * Holds the app's whole data set as public lists, one per record kind such as bolts, compressors,
 * torque results, notes, units and conversions, plus the current ErVersion. No field has an
 * initializer, so each stays null until assigned.
 */
using System.Collections.Generic;

namespace TorqueFinder
{
    public class AllData
    {
        public List<Bolt> Bolts;
        public List<BoltApplication> BoltApplications;
        public List<BoltType> BoltTypes;
        public List<BoltSize> BoltSizes;
        public List<BoltThreadPerInch> BoltThreadPerInches;
        public List<BoltGroup> BoltGroups;
        public List<Compressor> Compressors;
        public List<MeasurementUnit> MeasurementUnits;
        public List<TorqueLubrication> TorqueLubrications;
        public List<TorqueModifier> TorqueModifiers;
        public List<TorqueNote> TorqueNotes;
        public List<TorqueResult> TorqueResults;
        public List<MeasurementConversion> MeasurementConversions;
        public List<ClearanceHtmlContent> ClearanceContentRecords;
        public ErVersion CurrentErVersion;
    }
}
