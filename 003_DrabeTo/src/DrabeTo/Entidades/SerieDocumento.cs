namespace DrabeTo.Entidades
{
    /// <summary>
    /// Representa a série do documento fiscal
    /// </summary>
    public class SerieDocumento
    {
        /// <summary>
        /// Número de série do documento
        /// </summary>
        public int serie { get; set; }
        /// <summary>
        /// Número do doumento
        /// </summary>
        public long numero { get; set; }
    }
}
