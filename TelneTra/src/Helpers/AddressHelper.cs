/*
 * Builds display strings for street addresses from two address types, in three shapes: a one-line
 * street part cut to a length limit, a full form with city, state and zip on the same line, and a
 * two-line form. Every method builds the street part the same way: "House Street", then ",
 * Building" and ", Apt" only when those are non-empty. The LANLAVIKAddress overloads read fields
 * without a null check. The ServiceAddress overloads return the empty string when the argument is
 * null or its Street is null or empty. No state is kept between calls.
 */
using TelneTra.Models;

namespace TelneTra.Helpers
{
    public static class AddressHelper
    {
        /// <summary>
        /// Number of characters kept before "..." is added, so a cut result is 33 characters long.
        /// </summary>
        public const int MAX_ADDRESS_LENGTH = 30;
        /// <summary>
        /// Same rule for menu text: a cut result is 12 characters plus "...", 15 in all.
        /// </summary>
        public const int MAX_MENU_ADDRESS_LENGTH = 12;

        /// <summary>
        /// Short one-line form of a LANLAVIKAddress; a null argument throws. For House "1200",
        /// Street "Main Street", Building "Tower B" and Apt "Apt 4", the built text is 32
        /// characters. The first 30, "1200 Main Street, Tower B, Apt", are kept and "..." is
        /// appended.
        /// </summary>
        public static string FormatAddress(LANLAVIKAddress lanlavikAddress)
        {
            var addressString = string.Empty;
            // House is used even when empty, which leaves a leading space before Street.
            var address = $"{lanlavikAddress.House} {lanlavikAddress.Street}";
            if (!string.IsNullOrEmpty(lanlavikAddress.Building))
            {
                address += ", " + lanlavikAddress.Building;
            }
            if (!string.IsNullOrEmpty(lanlavikAddress.Apt))
            {
                address += ", " + lanlavikAddress.Apt;
            }
            // The cut is by character count, so it can end mid-word or on a separator.
            if (address.Length > AddressHelper.MAX_ADDRESS_LENGTH)
            {
                addressString = address.Substring(0, AddressHelper.MAX_ADDRESS_LENGTH) + "...";
            }
            else
            {
                addressString = address;
            }
            return addressString;
        }

        /// <summary>
        /// Same short form for a ServiceAddress, but it tolerates missing data. Without a Street
        /// nothing is built and the empty string is returned; without a House the text starts at
        /// Street with no leading space.
        /// </summary>
        public static string FormatAddress(ServiceAddress lanlavikAddress)
        {
            var addressString = string.Empty;
            var address = string.Empty;
            if (lanlavikAddress != null && !string.IsNullOrEmpty(lanlavikAddress.Street))
            {
                if (!string.IsNullOrEmpty(lanlavikAddress.House))
                {
                    address = lanlavikAddress.House;
                }
                // address is non-empty here only if House was set, so this picks "House Street" or
                // Street alone.
                if (!string.IsNullOrEmpty(address))
                {                    
                    address = address + " " + lanlavikAddress.Street;
                }
                else
                {
                    address = lanlavikAddress.Street;
                }

                if (!string.IsNullOrEmpty(lanlavikAddress.Building))
                {
                    address += ", " + lanlavikAddress.Building;
                }
                if (!string.IsNullOrEmpty(lanlavikAddress.Apt))
                {
                    address += ", " + lanlavikAddress.Apt;
                }
                if (address.Length > AddressHelper.MAX_ADDRESS_LENGTH)
                {
                    addressString = address.Substring(0, AddressHelper.MAX_ADDRESS_LENGTH) + "...";
                }
                else
                {
                    addressString = address;
                }
            }

            return addressString;
        }

        /// <summary>
        /// The untruncated LANLAVIKAddress form, with city, state and zip appended. A null argument
        /// throws.
        /// </summary>
        public static string FormatFullAddress(LANLAVIKAddress lanlavikAddress)
        {
            var fullAddressString = $"{lanlavikAddress.House} {lanlavikAddress.Street}";
            if (!string.IsNullOrEmpty(lanlavikAddress.Building))
            {
                fullAddressString += ", " + lanlavikAddress.Building;
            }
            if (!string.IsNullOrEmpty(lanlavikAddress.Apt))
            {
                fullAddressString += ", " + lanlavikAddress.Apt;
            }
            // City, State and Zip are appended even when empty, each after a comma, e.g. "12 Oak
            // Ave, Springfield, IL, 62701".
            fullAddressString += ", " + $"{lanlavikAddress.City}, {lanlavikAddress.State}, {lanlavikAddress.Zip}";
            return fullAddressString;
        }

        /// <summary>
        /// Two-line form: the street part, then "\n", then "City, State, Zip". Nothing is
        /// truncated, and a null argument or empty Street gives the empty string.
        /// </summary>
        public static string FormatFullAddressWithLineBreak(ServiceAddress lanlavikAddress)
        {
            var addressString = string.Empty;
            var address = string.Empty;
            if (lanlavikAddress != null && !string.IsNullOrEmpty(lanlavikAddress.Street))
            {
                if (!string.IsNullOrEmpty(lanlavikAddress.House))
                {
                    address = lanlavikAddress.House;
                }

                if (!string.IsNullOrEmpty(address))
                {
                    address = address + " " + lanlavikAddress.Street;
                }
                else
                {
                    address = lanlavikAddress.Street;
                }

                if (!string.IsNullOrEmpty(lanlavikAddress.Building))
                {
                    address += ", " + lanlavikAddress.Building;
                }
                if (!string.IsNullOrEmpty(lanlavikAddress.Apt))
                {
                    address += ", " + lanlavikAddress.Apt;
                }
                address = address + "\n" + $"{lanlavikAddress.City}, {lanlavikAddress.State}, {lanlavikAddress.Zip}";

                addressString = address;
            }

            return addressString;
        }

        /// <summary>
        /// Full one-line form for a ServiceAddress, with the same layout as the LANLAVIKAddress
        /// overload. It returns the empty string for a null argument or empty Street instead of
        /// throwing.
        /// </summary>
        public static string FormatFullAddress(ServiceAddress lanlavikAddress)
        {
            var addressString = string.Empty;
            var address = string.Empty;
            if (lanlavikAddress != null && !string.IsNullOrEmpty(lanlavikAddress.Street))
            {
                if (!string.IsNullOrEmpty(lanlavikAddress.House))
                {
                    address = lanlavikAddress.House;
                }

                if (!string.IsNullOrEmpty(address))
                {
                    address = address + " " + lanlavikAddress.Street;
                }
                else
                {
                    address = lanlavikAddress.Street;
                }

                if (!string.IsNullOrEmpty(lanlavikAddress.Building))
                {
                    address += ", " + lanlavikAddress.Building;
                }
                if (!string.IsNullOrEmpty(lanlavikAddress.Apt))
                {
                    address += ", " + lanlavikAddress.Apt;
                }
                address = address + ", " + $"{lanlavikAddress.City}, {lanlavikAddress.State}, {lanlavikAddress.Zip}";

                addressString = address;
            }

            return addressString;
        }

        /// <summary>
        /// Menu-sized form of a LANLAVIKAddress, cut at 12 characters; a null argument throws. "12
        /// Oak Ave, Unit 3" is 18 characters, so it becomes "12 Oak Ave, ...", because the cut
        /// falls just after the comma and space.
        /// </summary>
        public static string FormatMenuAddress(LANLAVIKAddress lanlavikAddress)
        {
            var addressString = string.Empty;
            var address = $"{lanlavikAddress.House} {lanlavikAddress.Street}";
            if (!string.IsNullOrEmpty(lanlavikAddress.Building))
            {
                address += ", " + lanlavikAddress.Building;
            }
            if (!string.IsNullOrEmpty(lanlavikAddress.Apt))
            {
                address += ", " + lanlavikAddress.Apt;
            }
            if (address.Length > MAX_MENU_ADDRESS_LENGTH)
            {
                addressString = address.Substring(0, MAX_MENU_ADDRESS_LENGTH) + "...";
            }
            else
            {
                addressString = address;
            }
            return addressString;
        }

        /// <summary>
        /// Menu-sized form of a ServiceAddress, with the same null and empty-Street handling as the
        /// other ServiceAddress overloads.
        /// </summary>
        public static string FormatMenuAddress(ServiceAddress lanlavikAddress)
        {
            var addressString = string.Empty;
            var address = string.Empty;
            if (lanlavikAddress != null && !string.IsNullOrEmpty(lanlavikAddress.Street))
            {
                if (!string.IsNullOrEmpty(lanlavikAddress.House))
                {
                    address = lanlavikAddress.House;
                }

                if (!string.IsNullOrEmpty(address))
                {
                    address = address + " " + lanlavikAddress.Street;
                }
                else
                {
                    address = lanlavikAddress.Street;
                }

                if (!string.IsNullOrEmpty(lanlavikAddress.Building))
                {
                    address += ", " + lanlavikAddress.Building;
                }
                if (!string.IsNullOrEmpty(lanlavikAddress.Apt))
                {
                    address += ", " + lanlavikAddress.Apt;
                }
                if (address.Length > MAX_MENU_ADDRESS_LENGTH)
                {
                    addressString = address.Substring(0, MAX_MENU_ADDRESS_LENGTH) + "...";
                }
                else
                {
                    addressString = address;
                }
            }

            return addressString;
        }
    }
}
