namespace UpgradeLibrary.Class
{
    public class ManufacturingCode
    {
        public string Label { get; set; }
        public int Code { get; set; }

        public ManufacturingCode(string label, int code)
        {
            Label = label;
            Code = code;
        }

        public int Value()
        {
            return Code;
        }

        public override string ToString()
        {
            // Returns the label, so lists bound to these codes show the label text.
            return Label;
        }
    }
}
