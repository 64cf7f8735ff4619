/*
 * Presents a compressed-row sparse double matrix to a grid by reading each requested cell through
 * the matrix's row, column indexer. Counts come from the matrix dimensions, or 0 rows and -1
 * columns when it is null. Zeros are blanked unless AreZerosVisible is set, and ToCSV passes the
 * whole matrix to its comma-separated writer with the base numeric format.
 */
using System;
using System.Windows.Forms;
using CenterSpace.NMath.Matrix;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
   public class DoubleCsrSparseMatrixDataProvider : NMathDataProviderBase
   {
      #region Member Data

      private DoubleCsrSparseMatrix m_Source;

      #endregion

      #region Instance Methods

      public DoubleCsrSparseMatrixDataProvider( DoubleCsrSparseMatrix _source )
      {
         m_Source = _source;

      }

      #endregion

      #region Properties

      public override long NumberRows
      {
         get
         {
            if( m_Source != null )
            {
               return m_Source.Rows;
            }

            return 0;
         }
      }

      public override long NumberColumns
      {
         get
         {
            if( m_Source != null )
            {
               return m_Source.Cols;
            }

            return -1;
         }
      }

      public override bool SupportsCSV =>  true;
      public override bool AnyNumeric => true;

      #endregion

      #region Event Handlers

      public override void CellValueNeeded( object sender, DataGridViewCellValueEventArgs e )
      {
         if( m_Source != null )
         {
            if( e.RowIndex >= 0 )
            {
               if( e.RowIndex < NumberRows )
               {
                  if( e.ColumnIndex >= 0 )
                  {
                     if( e.ColumnIndex < NumberColumns )
                     {
                        double item = m_Source[e.RowIndex, e.ColumnIndex];

                        // Non-zero values go to the grid as the double itself, not a formatted
                        // string, so any display formatting is left to the grid.
                        if( item != 0 || AreZerosVisible )
                        {
                           e.Value = item;
                           return;
                        }
                        else
                        {
                           e.Value = string.Empty;
                           return;
                        }
                     }
                  }
               }
            }
         }

         // Reached for a null matrix or any index outside the row and column counts.
         e.Value = string.Empty;

      }

      /// <summary>
      /// Unlike the cell path, which passes raw doubles, the export applies numericFormat_ to every
      /// value.
      /// </summary>
      public override string ToCSV() =>  m_Source.ToCommaSeparated( numericFormat_ );

      
      #endregion
   }
}
