/*
 * Maps a row of the clearance HTML table through SQLite-net attributes: the stored HTML content,
 * the compressor model it belongs to and the content's modify date.
 */
using System;
using SQLite;

namespace TorqueFinder
{
    [Table("tblClearanceHTMLData")]
    public class ClearanceHtmlContent
    {
        [Column("ClearanceHTMLDataId"), PrimaryKey]
        public int ID { get; private set; }

        [PrimaryKey, Column("CompressorModelId")]
        public int CompressorModelId { get; set; }

        [PrimaryKey, Column("EktronContentHTML")]
        public string EktronContentHtml { get; set; }

        /// <summary>
        /// The property name differs from its column, which holds the content's modify date.
        /// </summary>
        [PrimaryKey, Column("EktronContentModifyDate")]
        public DateTime LastUpdatedDate { get; set; }
    }
}
