/*
 * Holds a local model of one machine's customer number, calibration factors, status and recipes,
 * and keeps it in step with the machine over a serial port. The port uses a line protocol of "GET
 * item", "SET item value" and "RUN item" requests, each answered by one reply line. Decimal
 * settings travel as integers scaled by per-item constants, so every read divides and every write
 * multiplies and then truncates. OpenPort loads status, and its interface version decides whether
 * premix items are exchanged. The same SET lines can be written to a text stream and read back
 * from it to save or load a configuration.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.IO.Ports;
using System.IO;
using PelveRo;

namespace FrozenBeverageShaverBlender
{
    /// <summary>
    /// A machine is an iced tea machine, an iced coffee machine, or a slush
    /// machine.  The machine is connected to the computer by a serial port.
    /// A machine may have one to three flavors.  Each dispense location
    /// (or bowl) may have a different flavor.  A flavor defines the recipe
    /// for preparing the flavor.
    /// 
    /// The flavors of a machine are defined at the time of a service call.
    /// If there are more than one flavor defined for the machine
    /// (bowl 3 is not set to "none"), then the drink type must be selected
    /// during the sales transaction.
    /// </summary>
    public class Machine
    {
        /// <summary>
        /// Fills Recipes with NUM_RECIPES empty recipes up front. Every recipe loop numbers them
        /// from 1 by position, so this count is what the machine and the file format see.
        /// </summary>
        public Machine()
        {
            for (int i = 0; i < NUM_RECIPES; i++)
            {
                Recipes.Add(new Recipe());
            }
        }
        /// <summary>
        /// The number of recipes for a machine.
        /// </summary>
        public const int NUM_RECIPES = 6;

        /// <summary>
        /// The number of sizes available in a machine.
        /// </summary>
        public const int NUM_SIZES = 4;
        /// <summary>
        /// The revision of software and hardware of the machine.
        /// </summary>
        public RevisionInfoClass RevisionInfo
        {
            get { return _info; }
        }
        private RevisionInfoClass _info = new RevisionInfoClass();
        /// <summary>
        /// The serial port that connects the machine to this configuration
        /// software.  The serial port must be opened before doing any
        /// operations with the machine.
        /// </summary>
        public SerialPort Port = new SerialPort();
        /// <summary>
        /// The ID of the machine (aka the customer number).  This is an
        /// arbitrary number that is used to mark a machine type.
        /// </summary>
        public CustomerNumberClass CustomerNumber
        {
            get { return _custNum; }
            set { _custNum = value; }
        }
        private CustomerNumberClass _custNum = new CustomerNumberClass();
        /// <summary>
        /// The customer number of the machine.  Changing the customer number
        /// automatically changes the machine.
        /// </summary>
        public int Customer
        {
            get
            {
                return CustomerNumber.id;
            }
            // With the port open, the new number is sent with SET and then read back with GET, so
            // the cached id holds what the machine reports rather than the requested value. A
            // rejected SET throws before the cache changes. With the port closed, only the cached
            // id changes.
            set 
            {
                if (Port.IsOpen)
                {
                    SetIntItem("Customer", value);
                    CustomerNumber.id = GetIntItem("Customer");
                }
                else
                {
                    CustomerNumber.id = value;
                }
            }
        }
        /// <summary>
        /// The operational status of a machine.  This is read from the machine.
        /// </summary>
        public SystemStatus Status
        {
            get { return _status; }
        }

        private SystemStatus _status = new SystemStatus();
        /// <summary>
        /// Checks the machine firmware version to determine if premix
        /// items are supported.
        /// </summary>
        /// <returns>true if supported, false if not</returns>
        public bool IsPremixSupported()
        {
            // InterfaceVersion is 0 before status is loaded and after ClosePort, so premix
            // handling stays off until LoadStatusFromMachine reads a version of 2 or more.
            return (Status.InterfaceVersion > 1);
        }
        /// <summary>
        /// Checks the machine firmware version to determine if extraBlend time
        /// is supported.
        /// </summary>
        /// <returns>true if supported, false if not</returns>
        public bool IsExtraBlend2Supported()
        {
            // Uses the same version test as IsPremixSupported. The ExtraBlend2 item is exchanged
            // only inside the premix branch of GetMixture and SetMixture.
            return (Status.InterfaceVersion > 1);
        }
        /// <summary>
        /// The calibration factors for the sensors.
        /// </summary>
        public CalibrationFactors Calibration
        {
            get { return _calibration; }
            // Replacing the whole factors object changes only the local model; nothing is sent to
            // the machine.
            set { _calibration = value; }
        }
        private CalibrationFactors _calibration = new CalibrationFactors();

        public decimal ShaveCal
        {
            get { return Calibration.ShaveFactor; }
            set 
            {
                // Same write-then-read-back pattern as Customer. SET sends the value times 100,
                // truncated, so 1.234 goes out as 123 and the factor read back becomes 1.23.
                if (Port.IsOpen)
                {
                    SetDecimalItem("ShaveCal", value, SHAVE_CAL_SCALE);
                    Calibration.ShaveFactor = GetDecimalItem("ShaveCal", SHAVE_CAL_SCALE);
                }
                else
                {
                    Calibration.ShaveFactor = value;
                }
            }
        }
        public decimal BlendCal
        {
            get { return Calibration.BlendFactor; }
            set 
            {
                // Same pattern as ShaveCal, applied to the blend factor with BLEND_CAL_SCALE.
                if (Port.IsOpen)
                {
                    SetDecimalItem("BlendCal", value, BLEND_CAL_SCALE);
                    Calibration.BlendFactor = GetDecimalItem("BlendCal", BLEND_CAL_SCALE);
                }
                else
                {
                    Calibration.BlendFactor = value;
                }
            }
        }
        public decimal WaterCal
        {
            get { return Calibration.WaterFactor; }
            set 
            {
                if (Port.IsOpen)
                {
                    SetDecimalItem("WaterCal", value, WATER_CAL_SCALE);
                    Calibration.WaterFactor = GetDecimalItem("WaterCal", WATER_CAL_SCALE);
                }
                else
                {
                    Calibration.WaterFactor = value;
                }
            }
        }

        public decimal CaneCal
        {
            get { return Calibration.CaneFactor; }
            set 
            {
                if (Port.IsOpen)
                {
                    SetDecimalItem("CaneCal", value, CANE_CAL_SCALE);
                    Calibration.CaneFactor = GetDecimalItem("CaneCal", CANE_CAL_SCALE);
                }
                else
                {
                    Calibration.CaneFactor = value;
                }
            }
        }
        /// <summary>
        /// Change to the given serial port and connect to it.  This prepares
        /// the port and makes sure it is connected to the machine.
        /// </summary>
        /// <param name="portName">Name of COM port to use.</param>
        public void OpenPort(string portName)
        {
            // Setting PortName on a port that is already open throws InvalidOperationException,
            // and because this line is outside the try, that exception reaches the caller.
            Port.PortName = portName;
            try
            {
                Port.Open();

                // Loads the customer number, then calibration, then status. Status must be loaded
                // before any recipe transfer, because its interface version decides whether premix
                // items are requested.
                CustomerNumber.id = GetIntItem("Customer");
                LoadCalibrationFromMachine();
                LoadStatusFromMachine();

            }
            catch (Exception e)
            {
                // Any failure, including a successful Open followed by a bad reply, is shown to
                // the user and not rethrown. A caller therefore sees no exception and must judge
                // the outcome from Port.IsOpen and Status; after a failed read the port stays
                // open.
                App.ShowError(e, "Unable to open port and/" +
                    "or read settings from machine.  Try cycling the power on the machine.");
            }

        }
        /// <summary>
        /// Close this machine (do the normal clean-up operations) by closing
        /// the serial port.
        /// </summary>
        public void ClosePort()
        {
            if (Port.IsOpen)
            {
                // Errors from Close are ignored so that the status reset below always runs.
                try
                {
                    Port.Close();
                }
                catch
                {
                }
                // Clearing the interface version turns premix support off until the next
                // successful open. Serial number and fault counts keep their last values.
                Status.InterfaceVersion = 0;
                Status.ControllerVersion = "";
            }
        }
        /// <summary>
        /// Read the status from the machine.
        /// </summary>
        public void LoadStatusFromMachine()
        {
            // Reads each status item with its own GET round trip. The first unparseable reply
            // throws and leaves the later fields at their previous values.
            Status.InterfaceVersion = GetIntItem("InterfaceVersion");
            Status.SerialNumber = GetStringItem("SerialNumber");
            Status.ControllerVersion = GetStringItem("ControllerVersion");
            // An empty controller version reply is shown as "V2".
            if (Status.ControllerVersion == "")
            {
                Status.ControllerVersion = "V2";
            }
            Status.DrinkCount = GetIntItem("DrinkCount");
            Status.BlenderOvertempCount = GetIntItem("BlenderOvertemp");
            Status.ShaverOvertempCount = GetIntItem("ShaverOvertemp");
            Status.MainOvertempCount = GetIntItem("MainOvertemp");
            Status.BlenderLockCount = GetIntItem("BlenderLock");
            Status.ShaverLockCount = GetIntItem("ShaverLock");
            Status.LidIceFault = GetIntItem("LidIceFault");
            Status.Error = GetIntItem("Error");
        }
        /// <summary>
        /// Read the calibration factors from the machine.
        /// </summary>
        public void LoadCalibrationFromMachine()
        {
            Calibration.ShaveFactor = GetDecimalItem("ShaveCal", SHAVE_CAL_SCALE);
            Calibration.BlendFactor = GetDecimalItem("BlendCal", BLEND_CAL_SCALE);
            Calibration.WaterFactor = GetDecimalItem("WaterCal", WATER_CAL_SCALE);
            Calibration.CaneFactor = GetDecimalItem("CaneCal", CANE_CAL_SCALE);
        }

        /// <summary>
        /// Builds an item prefix such as "Recipe 3 M ", so the water request becomes "GET Recipe 3
        /// M Water". All fields are zeroed first so that, on interfaces without premix, the premix
        /// fields read as 0 instead of keeping earlier values.
        /// </summary>
        private void GetMixture(int recipeNum, char size, Mixture mix)
        {
            string item = string.Format("Recipe {0} {1} ", recipeNum, size);

            mix.PremixWaterVol = 0;
            mix.PremixBaseVol = 0;
            mix.PremixCaneVol = 0;
            mix.PremixBlendTime = 0;
            mix.PremixDelayTime = 0;
            mix.ExtraBlend2Time = 0;
            mix.MixWaterVol = 0;
            mix.MixIceVol = 0;
            mix.MixBaseVol = 0;
            mix.MixCaneVol = 0;
            mix.MixBlendTime = 0;

            if (IsPremixSupported())
            {
                // Premix blend, delay and extra blend times all use BLEND_SCALE, so like the main
                // blend time they travel in tenths.
                mix.PremixWaterVol = GetDecimalItem(item + "PremixWater", WATER_SCALE);
                mix.PremixBaseVol = GetDecimalItem(item + "PremixBase", BASE_SCALE);
                mix.PremixCaneVol = GetDecimalItem(item + "PremixCane", CANE_SCALE);
                mix.PremixBlendTime = GetDecimalItem(item + "PremixBlend", BLEND_SCALE);
                mix.PremixDelayTime = GetDecimalItem(item + "PremixDelay", BLEND_SCALE);
                mix.ExtraBlend2Time = GetDecimalItem(item + "ExtraBlend2", BLEND_SCALE);
            }
            mix.MixWaterVol = GetDecimalItem(item + "Water", WATER_SCALE);
            mix.MixIceVol = GetDecimalItem(item + "Ice", ICE_SCALE);
            mix.MixBaseVol = GetDecimalItem(item + "Base", BASE_SCALE);
            mix.MixCaneVol = GetDecimalItem(item + "Cane", CANE_SCALE);
            mix.MixBlendTime = GetDecimalItem(item + "Blend", BLEND_SCALE);
        }

        /// <summary>
        /// Sends the premix items only when the machine's interface version supports them. Each SET
        /// must be acknowledged with OK; a failure throws, which leaves the items already sent on
        /// the machine and the rest unsent.
        /// </summary>
        private void SetMixture(int recipeNum, char size, Mixture mix)
        {
            string item = string.Format("Recipe {0} {1} ", recipeNum, size);

            if (IsPremixSupported())
            {
                SetDecimalItem(item + "PremixWater", mix.PremixWaterVol, WATER_SCALE);
                SetDecimalItem(item + "PremixBase", mix.PremixBaseVol, BASE_SCALE);
                SetDecimalItem(item + "PremixCane", mix.PremixCaneVol, CANE_SCALE);
                SetDecimalItem(item + "PremixBlend", mix.PremixBlendTime, BLEND_SCALE);
                SetDecimalItem(item + "PremixDelay", mix.PremixDelayTime, BLEND_SCALE);
                SetDecimalItem(item + "ExtraBlend2", mix.ExtraBlend2Time, BLEND_SCALE);
            }
            SetDecimalItem(item + "Water", mix.MixWaterVol, WATER_SCALE);
            SetDecimalItem(item + "Ice", mix.MixIceVol, ICE_SCALE);
            SetDecimalItem(item + "Base", mix.MixBaseVol, BASE_SCALE);
            SetDecimalItem(item + "Cane", mix.MixCaneVol, CANE_SCALE);
            SetDecimalItem(item + "Blend", mix.MixBlendTime, BLEND_SCALE);
        }

        /// <summary>
        /// Emits the same SET lines that SetMixture would send, but premix inclusion follows the
        /// caller's flag instead of the connected machine's interface version.
        /// </summary>
        private void WriteMixture(TextWriter stream, bool bIncludePremix, int recipeNum, char size, Mixture mix)
        {
            string item = string.Format("Recipe {0} {1} ", recipeNum, size);

            if (bIncludePremix)
            {
                WriteDecimalItem(stream, item + "PremixWater", mix.PremixWaterVol, WATER_SCALE);
                WriteDecimalItem(stream, item + "PremixBase", mix.PremixBaseVol, BASE_SCALE);
                WriteDecimalItem(stream, item + "PremixCane", mix.PremixCaneVol, CANE_SCALE);
                WriteDecimalItem(stream, item + "PremixBlend", mix.PremixBlendTime, BLEND_SCALE);
                WriteDecimalItem(stream, item + "PremixDelay", mix.PremixDelayTime, BLEND_SCALE);
                WriteDecimalItem(stream, item + "ExtraBlend2", mix.ExtraBlend2Time, BLEND_SCALE);
            }
            WriteDecimalItem(stream, item + "Water", mix.MixWaterVol, WATER_SCALE);
            WriteDecimalItem(stream, item + "Ice", mix.MixIceVol, ICE_SCALE);
            WriteDecimalItem(stream, item + "Base", mix.MixBaseVol, BASE_SCALE);
            WriteDecimalItem(stream, item + "Cane", mix.MixCaneVol, CANE_SCALE);
            WriteDecimalItem(stream, item + "Blend", mix.MixBlendTime, BLEND_SCALE);
        }
        /// <summary>
        /// Read all of the recipes from the machine.
        /// </summary>
        public void LoadRecipesFromMachine()
        {
            // Recipe numbers on the wire are 1-based and follow collection order. Each recipe is
            // fetched in the four sizes O, S, M and L, matching NUM_SIZES. Flavor is cleared
            // because it is not read from the machine.
            int recipeNum = 1;
            foreach (Recipe recipe in Recipes)
            {
                recipe.Flavor = "";
                GetMixture(recipeNum, 'O', recipe.Other);
                GetMixture(recipeNum, 'S', recipe.Small);
                GetMixture(recipeNum, 'M', recipe.Medium);
                GetMixture(recipeNum, 'L', recipe.Large);
                recipeNum++;
            }
        }
        /// <summary>
        /// Store all the recipes to the machine.
        /// </summary>
        public void StoreRecipesOnMachine()
        {
            // Stops at the first item the machine rejects, so a failure can leave the machine with
            // a mix of new and old recipe values.
            int recipeNum = 1;
            foreach (Recipe recipe in Recipes)
            {
                SetMixture(recipeNum, 'O', recipe.Other);
                SetMixture(recipeNum, 'S', recipe.Small);
                SetMixture(recipeNum, 'M', recipe.Medium);
                SetMixture(recipeNum, 'L', recipe.Large);
                recipeNum++;
            }
        }
        /// <summary>
        /// Write all the recipes to a stream.
        /// </summary>
        /// <param name="stream">Stream to write upon</param>
        /// <param name="bIncludePremix">Flag indicating whether to use the premix items</param>
        public void WriteRecipesToStream(TextWriter stream, bool bIncludePremix)
        {
            // Writes the cached customer number and calibration factors first, scaled as on the
            // wire, then every recipe. Every line this produces is a form that
            // ReadRecipesFromStream accepts.
            WriteIntItem(stream, "Customer", Customer);
            WriteDecimalItem(stream, "ShaveCal", Calibration.ShaveFactor, SHAVE_CAL_SCALE);
            WriteDecimalItem(stream, "BlendCal", Calibration.BlendFactor, BLEND_CAL_SCALE);
            WriteDecimalItem(stream, "WaterCal", Calibration.WaterFactor, WATER_CAL_SCALE);
            WriteDecimalItem(stream, "CaneCal", Calibration.CaneFactor, CANE_CAL_SCALE);

            int recipeNum = 1;
            foreach (Recipe recipe in Recipes)
            {
                WriteMixture(stream, bIncludePremix, recipeNum, 'O', recipe.Other);
                WriteMixture(stream, bIncludePremix, recipeNum, 'S', recipe.Small);
                WriteMixture(stream, bIncludePremix, recipeNum, 'M', recipe.Medium);
                WriteMixture(stream, bIncludePremix, recipeNum, 'L', recipe.Large);
                recipeNum++;
            }
        }

        /// <summary>
        /// Matches the item name case-insensitively. Unrecognized names fall through the switch and
        /// are ignored without error, while a value that is not an integer throws
        /// ApplicationException from ParseDecimalItem.
        /// </summary>
        private void ReadMixtureItem(ref Mixture mix, string item, string val)
        {
            switch (item.ToUpper())
            {
                case "PREMIXWATER":
                    mix.PremixWaterVol = ParseDecimalItem(val, WATER_SCALE);
                    break;
                case "PREMIXBASE":
                    mix.PremixBaseVol = ParseDecimalItem(val, BASE_SCALE);
                    break;
                case "PREMIXCANE":
                    mix.PremixCaneVol = ParseDecimalItem(val, CANE_SCALE);
                    break;
                case "PREMIXBLEND":
                    mix.PremixBlendTime = ParseDecimalItem(val, BLEND_SCALE);
                    break;
                case "PREMIXDELAY":
                    mix.PremixDelayTime = ParseDecimalItem(val, BLEND_SCALE);
                    break;
                case "EXTRABLEND2":
                    mix.ExtraBlend2Time = ParseDecimalItem(val, BLEND_SCALE);
                    break;
                case "WATER":
                    mix.MixWaterVol = ParseDecimalItem(val, WATER_SCALE);
                    break;
                case "ICE":
                    mix.MixIceVol = ParseDecimalItem(val, ICE_SCALE);
                    break;
                case "BASE":
                    mix.MixBaseVol = ParseDecimalItem(val, BASE_SCALE);
                    break;
                case "CANE":
                    mix.MixCaneVol = ParseDecimalItem(val, CANE_SCALE);
                    break;
                case "BLEND":
                    mix.MixBlendTime = ParseDecimalItem(val, BLEND_SCALE);
                    break;
            }
        }
        /// <summary>
        /// Read one or more recipes from a stream.
        /// </summary>
        /// <param name="stream">Stream to use for reading</param>
        /// <param name="bIncludePremix">Flag indicating whether to read premix items</param>
        public void ReadRecipesFromStream(TextReader stream, bool bIncludePremix)
        {
            //
            // Initialize all recipes back to zero in case they are not
            // the current style.
            //
            foreach (Recipe recipe in Recipes)
            {
                // Only the recipe mixtures are reset. The customer number and calibration keep
                // their current values unless the stream sets them.
                Mixture mix = recipe.Other;

                mix.PremixWaterVol = 0;
                mix.PremixBaseVol = 0;
                mix.PremixCaneVol = 0;
                mix.PremixBlendTime = 0;
                mix.PremixDelayTime = 0;
                mix.ExtraBlend2Time = 0;
                mix.MixWaterVol = 0;
                mix.MixIceVol = 0;
                mix.MixBaseVol = 0;
                mix.MixCaneVol = 0;
                mix.MixBlendTime = 0;
                mix = recipe.Small;
                mix.PremixWaterVol = 0;
                mix.PremixBaseVol = 0;
                mix.PremixCaneVol = 0;
                mix.PremixBlendTime = 0;
                mix.PremixDelayTime = 0;
                mix.ExtraBlend2Time = 0;
                mix.MixWaterVol = 0;
                mix.MixIceVol = 0;
                mix.MixBaseVol = 0;
                mix.MixCaneVol = 0;
                mix.MixBlendTime = 0;
                mix = recipe.Medium;
                mix.PremixWaterVol = 0;
                mix.PremixBaseVol = 0;
                mix.PremixCaneVol = 0;
                mix.PremixBlendTime = 0;
                mix.PremixDelayTime = 0;
                mix.ExtraBlend2Time = 0;
                mix.MixWaterVol = 0;
                mix.MixIceVol = 0;
                mix.MixBaseVol = 0;
                mix.MixCaneVol = 0;
                mix.MixBlendTime = 0;
                mix = recipe.Large;
                mix.PremixWaterVol = 0;
                mix.PremixBaseVol = 0;
                mix.PremixCaneVol = 0;
                mix.PremixBlendTime = 0;
                mix.PremixDelayTime = 0;
                mix.ExtraBlend2Time = 0;
                mix.MixWaterVol = 0;
                mix.MixIceVol = 0;
                mix.MixBaseVol = 0;
                mix.MixCaneVol = 0;
                mix.MixBlendTime = 0;
            }
            //
            // Read all items from stream.
            //
            string line;

            // Each non-blank line must read "SET item args" with tokens split on spaces. The first
            // malformed line throws, leaving the recipes already reset and only partly loaded.
            while ((line = stream.ReadLine()) != null)
            {
                string[] command = line.Split(new Char[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (command.Length == 0)
                {
                    continue;
                }
                // A lone word, or a first word other than SET in any letter case, rejects the
                // line; the error quotes the first token and the whole line.
                if (command.Length < 2 || !String.Equals(command[0], "SET", StringComparison.OrdinalIgnoreCase))
                {
                    throw new ApplicationException("Invalid command '" + command[0] + "'\n\n" + line);
                }
                switch (command[1].ToUpper())
                {
                    case "CUSTOMER":
                        if (command.Length != 3)
                        {
                            throw new ApplicationException("Invalid command length: " + line);
                        }
                        // Goes through the Customer property, so with the port open this value is
                        // also written to the machine.
                        Customer = int.Parse(command[2]);
                        break;
                    case "SHAVECAL":
                        if (command.Length != 3)
                        {
                            throw new ApplicationException("Invalid command length: " + line);
                        }
                        // Calibration lines update only the local factors and bypass the
                        // ShaveCal-style properties, so nothing reaches the machine here even when
                        // the port is open.
                        Calibration.ShaveFactor = ParseDecimalItem(command[2], SHAVE_CAL_SCALE);
                        break;
                    case "BLENDCAL":
                        if (command.Length != 3)
                        {
                            throw new ApplicationException("Invalid command length: " + line);
                        }
                        Calibration.BlendFactor = ParseDecimalItem(command[2], BLEND_CAL_SCALE);
                        break;
                    case "WATERCAL":
                        if (command.Length != 3)
                        {
                            throw new ApplicationException("Invalid command length: " + line);
                        }
                        Calibration.WaterFactor = ParseDecimalItem(command[2], WATER_CAL_SCALE);
                        break;
                    case "CANECAL":
                        if (command.Length != 3)
                        {
                            throw new ApplicationException("Invalid command length: " + line);
                        }
                        Calibration.CaneFactor = ParseDecimalItem(command[2], CANE_CAL_SCALE);
                        break;
                    case "RECIPE":
                        if (command.Length != 6)
                        {
                            throw new ApplicationException("Invalid command length: " + line);
                        }
                        // A line such as "SET Recipe 2 S Water 1500" has six tokens: recipe 2
                        // becomes index 1, and the Small mixture gets MixWaterVol 1500 / 1000 =
                        // 1.5. A non-numeric recipe number throws FormatException from int.Parse
                        // rather than ApplicationException.
                        int recipeNum = int.Parse(command[2]);
                        if (recipeNum < 1 || recipeNum > NUM_RECIPES)
                        {
                            throw new ApplicationException("Invalid recipe number\n\n" + line);
                        }
                        recipeNum--;
                        switch (command[3].ToUpper())
                        {
                            case "O":
                                {
                                    // The mixture is passed by ref and then assigned back into the
                                    // recipe, so the parsed value ends up in the recipe.
                                    Mixture mix = Recipes[recipeNum].Other;
                                    ReadMixtureItem(ref mix, command[4], command[5]);
                                    Recipes[recipeNum].Other = mix;
                                }
                                break;
                            case "S":
                                {
                                    Mixture mix = Recipes[recipeNum].Small;
                                    ReadMixtureItem(ref mix, command[4], command[5]);
                                    Recipes[recipeNum].Small = mix;
                                }
                                break;
                            case "M":
                                {
                                    Mixture mix = Recipes[recipeNum].Medium;
                                    ReadMixtureItem(ref mix, command[4], command[5]);
                                    Recipes[recipeNum].Medium = mix;
                                }
                                break;
                            case "L":
                                {
                                    Mixture mix = Recipes[recipeNum].Large;
                                    ReadMixtureItem(ref mix, command[4], command[5]);
                                    Recipes[recipeNum].Large = mix;
                                }
                                break;
                            default:
                                // Any size other than O, S, M or L, in any letter case, rejects
                                // the line.
                                throw new ApplicationException("Invalid size '" + command[3] + "'\n\n" + line);
                        }
                        break;
                    default:
                        throw new ApplicationException("Invalid command item '" + command[1] + "'\n\n" + line);
                }
            }
        }
        /// <summary>
        /// Commands the machine to run the given item.
        /// </summary>
        /// <param name="item">The item to run - may be a valve or a solenoid</param>
        public bool RunItem(string item)
        {
            // Sends one RUN request and waits for the reply line. Anything other than COMPLETED is
            // thrown as an ApplicationException carrying the reply, so the method either returns
            // true or throws.
            Port.WriteLine("RUN " + item);
            string retString = Port.ReadLine();
            if (retString != "COMPLETED")
            {
                throw new ApplicationException(retString);
            }
            return true;
        }

        /// <summary>
        /// Returns the raw reply line, which may be empty; no success check is made.
        /// </summary>
        private string GetStringItem(string item)
        {
            Port.WriteLine("GET " + item);
            return Port.ReadLine();
        }
        private int GetIntItem(string item)
        {
            Port.WriteLine("GET " + item);
            string sVal = Port.ReadLine();
            try
            {
                // A reply that is not an integer is rethrown as an ApplicationException whose
                // message is the reply itself.
                return System.Convert.ToInt32(sVal);
            }
            catch
            {
                throw new ApplicationException(sVal);
            }
        }
        // --------
        //
        // ShaveCal, BlendCal, WaterCal, and CaneCal factors are scaled passing values.
        //
        // --------
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
        private static readonly decimal SHAVE_CAL_SCALE = 100.0M;
        /// <summary>
        /// All four calibration scales are 100, so factors travel with two decimal places: 1.25 is
        /// sent as 125.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
        private static readonly decimal BLEND_CAL_SCALE = 100.0M;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
        private static readonly decimal WATER_CAL_SCALE = 100.0M;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
        private static readonly decimal CANE_CAL_SCALE = 100.0M;

        /// <summary>
        /// Each decimal read is a GET followed by integer parsing and division, so precision is
        /// limited by the item's scale.
        /// </summary>
        private decimal GetDecimalItem(string item, decimal scale)
        {
            Port.WriteLine("GET " + item);
            string sVal = Port.ReadLine();
            return ParseDecimalItem(sVal, scale);
        }
        /// <summary>
        /// Divides the integer text by the scale, so "25" with BLEND_SCALE 10 gives 2.5.
        /// Convert.ToInt32 rejects decimal points, and any parse or overflow failure becomes an
        /// ApplicationException whose message is the text.
        /// </summary>
        private decimal ParseDecimalItem(string val, decimal scale)
        {
            try
            {
                return (decimal)Convert.ToInt32(val) / scale;
            }
            catch
            {
                throw new ApplicationException(val);
            }
        }
        /// <summary>
        /// Expects exactly "OK" and throws any other reply with its text, so a true return always
        /// means the machine acknowledged the SET.
        /// </summary>
        private bool SetIntItem(string item, int val)
        {
            string setString = "SET " + item + " " + val;
            Port.WriteLine(setString);
            string retString = Port.ReadLine();
            if (retString != "OK")
            {
                throw new ApplicationException(retString);
            }
            return true;
        }
        private bool SetDecimalItem(string item, decimal val, decimal scale)
        {
            // Multiplying and then casting truncates toward zero, so a water volume of 1.2349 at
            // scale 1000 goes out as 1234. A product beyond the int range throws OverflowException
            // before anything is sent.
            int asInt = (int)(val * scale);
            string setString = "SET " + item + " " + asInt;
            Port.WriteLine(setString);
            string retString = Port.ReadLine();
            if (retString != "OK")
            {
                throw new ApplicationException(retString);
            }
            return true;
        }
        /// <summary>
        /// Produces the same text that SetIntItem sends, without waiting for a reply.
        /// </summary>
        private void WriteIntItem(TextWriter stream, string item, int val)
        {
            stream.WriteLine("SET " + item + " " + val);
        }
        private void WriteDecimalItem(TextWriter stream, string item, decimal val, decimal scale)
        {
            // Uses the same truncating scale as SetDecimalItem, so a saved value matches what the
            // machine would store.
            int asInt = (int)(val * scale);
            stream.WriteLine("SET " + item + " " + asInt);
        }
        /// <summary>
        /// This holds the recipes of the machine.  The recipes hold the
        /// amounts of the different ingredients for each blend, based
        /// on the size to be shaved.
        /// </summary>
        public Collection<Recipe> Recipes
        {
            get
            {
                return _recipes;
            }
        }
        /// <summary>
        /// Created empty here and filled by the constructor. The getter returns this same
        /// collection, so outside code can add or remove recipes and change the numbering used on
        /// the wire; ReadRecipesFromStream rejects numbers above NUM_RECIPES.
        /// </summary>
        private Collection<Recipe> _recipes = new Collection<Recipe>();

        // ------ CONSTANTS ------

        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
        private static readonly decimal WATER_SCALE = 1000.0M;
        /// <summary>
        /// Recipe items use their own scales: water, base and cane volumes carry three decimals
        /// (1000), ice two (100), and blend, premix delay and extra blend times one (10).
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
        private static readonly decimal ICE_SCALE = 100.0M;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
        private static readonly decimal BASE_SCALE = 1000.0M;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
        private static readonly decimal CANE_SCALE = 1000.0M;
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Performance", "CA1802:UseLiteralsWhereAppropriate")]
        private static readonly decimal BLEND_SCALE = 10.0M;
    }
}
