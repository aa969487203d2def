/*
 * Each subclass fills one MeltaviaDataSet table by passing a fixed SELECT to the base Fill. The
 * base Fill takes the provider and connection string from the configuration, builds connection,
 * command and data adapter through that provider's factory, and disposes all three when done. Only
 * PEDVENTALINTableAdapter passes parameters, and it returns a new table rather than filling one
 * given to it.
 */
using System.ComponentModel;
using System.Configuration;
using System.Data;
using System.Data.Common;

namespace RotulosPrinter.MeltaviaDataSetTableAdapters
{
    /// <summary>
    /// Fills MeltaviaDataSet tables through the provider and connection string of the
    /// MeltaviaConnectionString entry in App.config.
    /// </summary>
    public class MeltaviaTableAdapter : Component
    {
        /// <summary>
        /// Runs the SELECT with its parameters given as name, value pairs.
        /// </summary>
        protected int Fill(DataTable dataTable, string selectCommand, params object[] parameters)
        {
            ConnectionStringSettings settings = ConfigurationManager.ConnectionStrings["MeltaviaConnectionString"];
            // The provider is picked at run time by its configured invariant name, so whichever
            // registered ADO.NET provider that names is used.
            DbProviderFactory factory = DbProviderFactories.GetFactory(settings.ProviderName);
            using (DbConnection connection = factory.CreateConnection())
            using (DbCommand command = connection.CreateCommand())
            using (DbDataAdapter adapter = factory.CreateDataAdapter())
            {
                // The connection is not opened here: DbDataAdapter.Fill opens a closed connection
                // itself and closes it after reading.
                connection.ConnectionString = settings.ConnectionString;
                command.CommandText = selectCommand;
                // Items alternate name and value, so "@N", "N" makes one parameter; an odd count
                // throws IndexOutOfRangeException at parameters[i + 1], and a non-string name
                // throws InvalidCastException.
                for (int i = 0; i < parameters.Length; i += 2)
                {
                    DbParameter parameter = command.CreateParameter();
                    parameter.ParameterName = (string)parameters[i];
                    parameter.Value = parameters[i + 1];
                    command.Parameters.Add(parameter);
                }
                adapter.SelectCommand = command;
                // Returns the number of rows added or refreshed in dataTable.
                return adapter.Fill(dataTable);
            }
        }
    }

    public class ARTICULOSCAMPOSLIBRESTableAdapter : MeltaviaTableAdapter
    {
        public int Fill(MeltaviaDataSet.ARTICULOSCAMPOSLIBRESDataTable dataTable)
        {
            return Fill(dataTable, "SELECT CODARTICULO, IMPRIME_ROTULO FROM ARTICULOSCAMPOSLIBRES");
        }
    }

    public class Info_NutricionalTableAdapter : MeltaviaTableAdapter
    {
        public int Fill(MeltaviaDataSet.Info_NutricionalDataTable dataTable)
        {
            return Fill(dataTable, "SELECT CODARTICULO, REGISTRO_IMM, Carbohidratos FROM Info_Nutricional");
        }
    }

    public class KITSTableAdapter : MeltaviaTableAdapter
    {
        public int Fill(MeltaviaDataSet.KITSDataTable dataTable)
        {
            return Fill(dataTable, "SELECT CODARTICULO, CODARTKIT, UNIDADES FROM KITS");
        }
    }

    public class PEDVENTALINTableAdapter : MeltaviaTableAdapter
    {
        /// <summary>
        /// The lines of one order.
        /// </summary>
        public MeltaviaDataSet.PEDVENTALINDataTable GetData(string NUMSERIE, int NUMPEDIDO, string N)
        {
            MeltaviaDataSet.PEDVENTALINDataTable dataTable = new MeltaviaDataSet.PEDVENTALINDataTable();
            // For the argument A/1/N the values are "A", 1 and "N"; Fill's count is dropped, and
            // an order without lines gives an empty table.
            Fill(dataTable, "SELECT CODARTICULO, UNID1, UNID2 FROM PEDVENTALIN WHERE NUMSERIE = @NUMSERIE AND NUMPEDIDO = @NUMPEDIDO AND N = @N",
                "@NUMSERIE", NUMSERIE, "@NUMPEDIDO", NUMPEDIDO, "@N", N);
            return dataTable;
        }
    }

    public class Pedidos_ClientesTableAdapter : MeltaviaTableAdapter
    {
        public int Fill(MeltaviaDataSet.Pedidos_ClientesDataTable dataTable)
        {
            return Fill(dataTable, "SELECT NUMSERIE, NUMPEDIDO, N, NOMBRECLIENTE, NOMBRECOMERCIAL, direccion1, Unidades FROM Pedidos_Clientes");
        }
    }

    public class ARTICULOSTableAdapter : MeltaviaTableAdapter
    {
        public int Fill(MeltaviaDataSet.ARTICULOSDataTable dataTable)
        {
            return Fill(dataTable, "SELECT CODARTICULO, Uds_Caja FROM ARTICULOS");
        }
    }
}
