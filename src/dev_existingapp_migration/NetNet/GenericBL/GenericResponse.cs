namespace FT.GenericBL {
    /// <summary>The outcome of a business-layer call: whether it ran, and the data it read.</summary>
    public class GenericResponse {
        public bool ResponseStatus;
        public System.Data.DataSet ResponseDataset;
    }
}
