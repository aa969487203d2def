/*
 * Holds six in-memory tables, each a subclass of the generic MeltaviaDataTable. That base takes a
 * table name, a row factory and a column list, so every row the table creates, by Fill or NewRow,
 * is of the table's own row class. The constructor builds each table once, keeps it in a property
 * and adds it to Tables. Row classes read fields by column name with a direct cast, and only
 * Cantidad_Imprimir can be written.
 */
using System;
using System.Data;

namespace RotulosPrinter
{
    /// <summary>
    /// Typed dataset over the ERP tables that the labels read, with the columns that the program
    /// uses. The table adapters in MeltaviaDataSetTableAdapters fill it.
    /// </summary>
    public class MeltaviaDataSet : DataSet
    {
        public MeltaviaDataSet()
        {
            DataSetName = "MeltaviaDataSet";
            // Each table goes into its property and into Tables in one statement, so both refer to
            // the same object; Tables.Add would throw DuplicateNameException if two tables shared
            // a name.
            Tables.Add(ARTICULOSCAMPOSLIBRES = new ARTICULOSCAMPOSLIBRESDataTable());
            Tables.Add(Info_Nutricional = new Info_NutricionalDataTable());
            Tables.Add(KITS = new KITSDataTable());
            Tables.Add(PEDVENTALIN = new PEDVENTALINDataTable());
            Tables.Add(Pedidos_Clientes = new Pedidos_ClientesDataTable());
            Tables.Add(ARTICULOS = new ARTICULOSDataTable());
        }

        public ARTICULOSCAMPOSLIBRESDataTable ARTICULOSCAMPOSLIBRES { get; private set; }
        public Info_NutricionalDataTable Info_Nutricional { get; private set; }
        public KITSDataTable KITS { get; private set; }
        public PEDVENTALINDataTable PEDVENTALIN { get; private set; }
        public Pedidos_ClientesDataTable Pedidos_Clientes { get; private set; }
        public ARTICULOSDataTable ARTICULOS { get; private set; }

        /// <summary>
        /// A table of the given columns whose rows are TRow, so that it enumerates as TRow.
        /// </summary>
        public abstract class MeltaviaDataTable<TRow> : TypedTableBase<TRow> where TRow : DataRow
        {
            /// <summary>
            /// Called by NewRowFromBuilder for every row the table creates; each subclass passes a
            /// lambda that builds its own row class.
            /// </summary>
            readonly Func<DataRowBuilder, TRow> newRow;

            protected MeltaviaDataTable(string tableName, Func<DataRowBuilder, TRow> newRow, params DataColumn[] columns)
            {
                TableName = tableName;
                this.newRow = newRow;
                // Fill maps result columns to these by name, so they must match the adapter's
                // SELECT; a column the SELECT leaves out, such as Cantidad_Imprimir, keeps its
                // DefaultValue in every loaded row.
                Columns.AddRange(columns);
            }

            public int Count
            {
                get { return Rows.Count; }
            }

            /// <summary>
            /// DataTable calls this for each row it needs, including every row Fill loads;
            /// returning TRow here lets TypedTableBase enumerate rows as TRow and lets
            /// FindByCODARTICULO cast its result.
            /// </summary>
            protected override DataRow NewRowFromBuilder(DataRowBuilder builder)
            {
                return newRow(builder);
            }

            protected override Type GetRowType()
            {
                return typeof(TRow);
            }
        }

        public class ARTICULOSCAMPOSLIBRESDataTable : MeltaviaDataTable<ARTICULOSCAMPOSLIBRESRow>
        {
            public ARTICULOSCAMPOSLIBRESDataTable()
                : base("ARTICULOSCAMPOSLIBRES", b => new ARTICULOSCAMPOSLIBRESRow(b),
                    new DataColumn("CODARTICULO", typeof(int)), new DataColumn("IMPRIME_ROTULO", typeof(string)))
            {
                // Rows.Find needs a primary key and throws MissingPrimaryKeyException without one;
                // the key also keeps CODARTICULO unique and non-null, so a second Fill updates
                // rows with the same code instead of adding them again.
                PrimaryKey = new DataColumn[] { Columns["CODARTICULO"] };
            }

            public ARTICULOSCAMPOSLIBRESRow FindByCODARTICULO(int CODARTICULO)
            {
                // Gives null when no row has the code, for example a 9002 the table lacks, so
                // callers check before reading IMPRIME_ROTULO.
                return (ARTICULOSCAMPOSLIBRESRow)Rows.Find(CODARTICULO);
            }
        }

        public class ARTICULOSCAMPOSLIBRESRow : DataRow
        {
            internal ARTICULOSCAMPOSLIBRESRow(DataRowBuilder rb) : base(rb)
            {
            }

            public string IMPRIME_ROTULO
            {
                // A DBNull here makes the cast throw InvalidCastException; this row class has no
                // null test for the column.
                get { return (string)this["IMPRIME_ROTULO"]; }
            }
        }

        /// <summary>
        /// No primary key is set, so there is no Find method; rows for an article are found by
        /// scanning, and several may share a CODARTICULO.
        /// </summary>
        public class Info_NutricionalDataTable : MeltaviaDataTable<Info_NutricionalRow>
        {
            public Info_NutricionalDataTable()
                : base("Info_Nutricional", b => new Info_NutricionalRow(b),
                    new DataColumn("CODARTICULO", typeof(int)), new DataColumn("REGISTRO_IMM", typeof(string)), new DataColumn("Carbohidratos", typeof(double)))
            {
            }
        }

        public class Info_NutricionalRow : DataRow
        {
            internal Info_NutricionalRow(DataRowBuilder rb) : base(rb)
            {
            }

            public int CODARTICULO
            {
                get { return (int)this["CODARTICULO"]; }
            }

            public double Carbohidratos
            {
                get { return (double)this["Carbohidratos"]; }
            }

            /// <summary>
            /// REGISTRO_IMM has no value getter; the row only tells whether it is DBNull.
            /// </summary>
            public bool IsREGISTRO_IMMNull()
            {
                return IsNull("REGISTRO_IMM");
            }
        }

        /// <summary>
        /// Each row pairs a CODARTICULO with a CODARTKIT and a UNIDADES count; with no key, a
        /// CODARTICULO may have many rows.
        /// </summary>
        public class KITSDataTable : MeltaviaDataTable<KITSRow>
        {
            public KITSDataTable()
                : base("KITS", b => new KITSRow(b),
                    new DataColumn("CODARTICULO", typeof(int)), new DataColumn("CODARTKIT", typeof(int)), new DataColumn("UNIDADES", typeof(double)))
            {
            }
        }

        public class KITSRow : DataRow
        {
            internal KITSRow(DataRowBuilder rb) : base(rb)
            {
            }

            public int CODARTICULO
            {
                get { return (int)this["CODARTICULO"]; }
            }

            public int CODARTKIT
            {
                get { return (int)this["CODARTKIT"]; }
            }

            public double UNIDADES
            {
                get { return (double)this["UNIDADES"]; }
            }
        }

        /// <summary>
        /// Holds the lines of one order: GetData builds a new table per call, filtered on NUMSERIE,
        /// NUMPEDIDO and N, which are not columns here.
        /// </summary>
        public class PEDVENTALINDataTable : MeltaviaDataTable<PEDVENTALINRow>
        {
            public PEDVENTALINDataTable()
                : base("PEDVENTALIN", b => new PEDVENTALINRow(b),
                    new DataColumn("CODARTICULO", typeof(int)), new DataColumn("UNID1", typeof(double)), new DataColumn("UNID2", typeof(double)))
            {
            }
        }

        public class PEDVENTALINRow : DataRow
        {
            internal PEDVENTALINRow(DataRowBuilder rb) : base(rb)
            {
            }

            public int CODARTICULO
            {
                get { return (int)this["CODARTICULO"]; }
            }

            /// <summary>
            /// Boxes.
            /// </summary>
            public double UNID1
            {
                get { return (double)this["UNID1"]; }
            }

            /// <summary>
            /// Units per box.
            /// </summary>
            public double UNID2
            {
                get { return (double)this["UNID2"]; }
            }
        }

        /// <summary>
        /// NUMSERIE, NUMPEDIDO and N together name an order, but no primary key is declared, so
        /// lookups scan the rows and a repeated Fill appends copies.
        /// </summary>
        public class Pedidos_ClientesDataTable : MeltaviaDataTable<Pedidos_ClientesRow>
        {
            public Pedidos_ClientesDataTable()
                : base("Pedidos_Clientes", b => new Pedidos_ClientesRow(b),
                    new DataColumn("NUMSERIE", typeof(string)), new DataColumn("NUMPEDIDO", typeof(int)), new DataColumn("N", typeof(string)),
                    new DataColumn("NOMBRECLIENTE", typeof(string)), new DataColumn("NOMBRECOMERCIAL", typeof(string)),
                    new DataColumn("direccion1", typeof(string)), new DataColumn("Unidades", typeof(double)))
            {
            }
        }

        public class Pedidos_ClientesRow : DataRow
        {
            internal Pedidos_ClientesRow(DataRowBuilder rb) : base(rb)
            {
            }

            public string NUMSERIE
            {
                get { return (string)this["NUMSERIE"]; }
            }

            public int NUMPEDIDO
            {
                get { return (int)this["NUMPEDIDO"]; }
            }

            public string N
            {
                get { return (string)this["N"]; }
            }

            public string NOMBRECLIENTE
            {
                get { return (string)this["NOMBRECLIENTE"]; }
            }

            public string NOMBRECOMERCIAL
            {
                get { return (string)this["NOMBRECOMERCIAL"]; }
            }

            public string direccion1
            {
                get { return (string)this["direccion1"]; }
            }

            public double Unidades
            {
                get { return (double)this["Unidades"]; }
            }

            /// <summary>
            /// The string getters throw InvalidCastException on DBNull, so these three columns are
            /// tested with their Is...Null methods before being read.
            /// </summary>
            public bool IsNOMBRECLIENTENull()
            {
                return IsNull("NOMBRECLIENTE");
            }

            public bool IsNOMBRECOMERCIALNull()
            {
                return IsNull("NOMBRECOMERCIAL");
            }

            public bool Isdireccion1Null()
            {
                return IsNull("direccion1");
            }
        }

        /// <summary>
        /// Every loaded row starts with Cantidad_Imprimir at the column's DefaultValue of 0 because
        /// the SELECT omits that column; the argument 1001=3 then sets row 1001 to 3, and a row at
        /// 0 prints nothing, as the tests check.
        /// </summary>
        public class ARTICULOSDataTable : MeltaviaDataTable<ARTICULOSRow>
        {
            /// <summary>
            /// Cantidad_Imprimir is not in the database: it holds the boxes to print that the user
            /// gives, 0 until then.
            /// </summary>
            public ARTICULOSDataTable()
                : base("ARTICULOS", b => new ARTICULOSRow(b),
                    new DataColumn("CODARTICULO", typeof(int)), new DataColumn("Uds_Caja", typeof(string)),
                    new DataColumn("Cantidad_Imprimir", typeof(int)) { DefaultValue = 0 })
            {
            }
        }

        public class ARTICULOSRow : DataRow
        {
            internal ARTICULOSRow(DataRowBuilder rb) : base(rb)
            {
            }

            public int CODARTICULO
            {
                get { return (int)this["CODARTICULO"]; }
            }

            /// <summary>
            /// Kept as the database's text; a non-numeric value passes through unchanged, and the
            /// tests expect it to end the dialog with Abort.
            /// </summary>
            public string Uds_Caja
            {
                get { return (string)this["Uds_Caja"]; }
            }

            public int Cantidad_Imprimir
            {
                get { return (int)this["Cantidad_Imprimir"]; }
                // The only setter in any row class; it writes into the row held by ARTICULOS, so
                // later reads of that row see the new count.
                set { this["Cantidad_Imprimir"] = value; }
            }
        }
    }
}
