/*
 * Feeds a double-precision complex matrix to a grid one cell at a time. The row and column counts
 * come from the matrix, and each requested cell becomes a parenthesised real, imaginary pair with
 * the base NumericFormat applied to each part. A null matrix gives 0 rows, -1 columns and blank
 * cells.
 */
using System;
using System.Windows.Forms;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
   public class DoubleComplexMatrixDataProvider : NMathDataProviderBase
   {
      #region Member Data

      DoubleComplexMatrix m_Source;

      #endregion

      #region Instance Methods

      public DoubleComplexMatrixDataProvider( DoubleComplexMatrix _source )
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

      /// <summary>
      /// Reported as numeric whatever the matrix holds.
      /// </summary>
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
                        // The real and imaginary parts come from two separate index lookups of the
                        // same element.
                        double real = m_Source[e.RowIndex, e.ColumnIndex].Real;
                        double imag = m_Source[e.RowIndex, e.ColumnIndex].Imag;
                        

                        // A cell is blank only when both parts are exactly zero and zeros are
                        // hidden; e.g. (0, 2) is still shown, as "( 0, 2 )" under a general
                        // format.
                        if( real != 0 || imag != 0 || AreZerosVisible )
                        {
                           e.Value = "( " + real.ToString( NumericFormat ) + ", " + imag.ToString( NumericFormat ) + " )";
                        }
                        else
                        {
                           e.Value = string.Empty;
                        }


                        return;
                     }
                  }
               }
            }
         }

         // Reached for a null matrix or any row or column outside the grid.
         e.Value = string.Empty;
      }

       
      #endregion
   }
}
