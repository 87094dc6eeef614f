/*
 * Holds a postal address and phone number, and builds a one-line text of the address for display.
 */
namespace LSRetail.Omni.Domain.DataModel.Base.Retail
{
    public class Address
    {
        public string Address1 { get; set; }
        public string Address2 { get; set; }
        public string PostCode { get; set; }
        public string City { get; set; }
        public string Country { get; set; }
        public string PhoneNumber { get; set; }

        /// <summary>The address on one line, its non-empty parts joined by commas.</summary>
        public string FormatAddress
        {
            get
            {
                var parts = new System.Collections.Generic.List<string>();
                // Post code and city form one part and are trimmed, so a missing one leaves no
                // stray space; e.g. PostCode null and City "Oslo" give "Oslo". PhoneNumber is not
                // part of the result.
                foreach (var part in new[] { Address1, Address2, (PostCode + " " + City).Trim(), Country })
                {
                    // Null, empty or blank parts are skipped so no doubled commas appear; if all
                    // four are blank the result is an empty string.
                    if (!string.IsNullOrWhiteSpace(part))
                    {
                        parts.Add(part);
                    }
                }
                return string.Join(", ", parts);
            }
        }
    }
}
