/*
 * Displays a double vector as a single-column grid, one element per row. Cells are read by row
 * index only, zeros are blanked unless AreZerosVisible is set, and ToCSV copies the vector into a
 * one-column matrix so it can reuse the matrix comma-separated writer.
 */
using System;
using CenterSpace.NMath.Core;
using System.Windows.Forms;

namespace CenterSpace.NMath.Visualizers.DataProviders
{
   public class DoubleVectorDataProvider : NMathDataProviderBase
   {
      #region Member Data

      DoubleVector m_Source;

      #endregion

      #region Instance Methods

      public DoubleVectorDataProvider( DoubleVector _source )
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
               return m_Source.Length;
            }

            return 0;
         }
      }

      /// <summary>
      /// Always one column, even for a null vector, whereas the matrix providers report -1.
      /// </summary>
      public override long NumberColumns => 1;

      public override bool SupportsCSV => true;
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
                  // The column index is not checked, since only one column exists.
                  double item = m_Source[e.RowIndex];

                  if( item != 0 || AreZerosVisible )
                  {
                     e.Value = item;
                  }
                  else
                  {
                     e.Value = string.Empty;
                  }

                  return;
               }
            }
         }

         e.Value = string.Empty;
      }

      /// <summary>
      /// For example, a 3-element vector becomes a 3×1 matrix, one value per row, before being
      /// written with numericFormat_.
      /// </summary>
      public override string ToCSV()
      {
         DoubleMatrix m = new DoubleMatrix( m_Source.Length, 1 );

         for( int i = 0; i < m.Rows; ++i )
         {
            m[i, 0] = m_Source[i];
         }

         return m.ToCommaSeparated( numericFormat_ );
      }

      #endregion
   }
}
