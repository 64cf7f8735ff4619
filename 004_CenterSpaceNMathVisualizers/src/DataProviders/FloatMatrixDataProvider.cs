/*
 * Shows a dense float matrix in a grid cell by cell. Counts come from the matrix, or 0 rows and -1
 * columns when it is null. Each requested cell is read by row and column, and zeros are blanked
 * unless AreZerosVisible is set. ToCSV exports the matrix with the base numeric format.
 */
using System;
using System.Windows.Forms;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
   public class FloatMatrixDataProvider : NMathDataProviderBase
   {
      #region Member Data

      FloatMatrix m_Source;

      #endregion

      #region Instance Methods

      public FloatMatrixDataProvider( FloatMatrix _source )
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
                        float item = m_Source[e.RowIndex, e.ColumnIndex];

                        // Non-zero floats go to the grid unformatted; both branches return, so the
                        // final blank assignment is skipped.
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

         // Reached only for a null matrix or an invalid row or column index.
         e.Value = string.Empty;

      }

      /// <summary>
      /// The export applies numericFormat_, unlike the raw floats handed to the grid cells.
      /// </summary>
      public override string ToCSV() => m_Source.ToCommaSeparated( numericFormat_ );

      #endregion
   }
}
