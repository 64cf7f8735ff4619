/*
 * Lets a grid show a statistics data frame on demand: the row and column counts size the grid,
 * Columns builds one text column per column name, and CellValueNeeded formats each requested cell
 * by its column's element type. The Any properties scan column types so callers can tell what
 * kinds of data are present, and ToCSV renders the whole frame with the base format fields. A null
 * frame gives 0 rows, -1 columns and blank cells.
 */
using System;
using System.Windows.Forms;
using CenterSpace.NMath.Stats;


namespace CenterSpace.NMath.Visualizers.DataProviders
{
   public class DataFrameDataProvider : NMathDataProviderBase
   {
      #region Member Data
      
      DataFrame m_Source;

      #endregion

      #region Instance Methods

      public DataFrameDataProvider( DataFrame _source )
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

      /// <summary>
      /// Returns -1, not 0, for a null frame; Columns needs a count above zero, so -1 makes it fall
      /// back to the base columns.
      /// </summary>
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
      /// True at the first column whose declared type is exactly double; the int and DateTime
      /// properties below repeat this scan for their own type.
      /// </summary>
      public override bool AnyNumeric
      {
         get
         {
            for(int i = 0; i < m_Source.Cols; ++i)
            {
               if( m_Source[i].ColumnType == typeof(double))
               {
                  return true;
               }
            }

            return false;
         }
      }

      public override bool AnyInteger
      {
         get
         {
            for( int i = 0; i < m_Source.Cols; ++i )
            {
               if( m_Source[i].ColumnType == typeof( int ) )
               {
                  return true;
               }
            }

            return false;
         }
      }

      public override bool AnyDateTime
      {
         get
         {
            for( int i = 0; i < m_Source.Cols; ++i )
            {
               if( m_Source[i].ColumnType == typeof( DateTime ) )
               {
                  return true;
               }
            }

            return false;
         }
      }

      public override bool SupportsCSV => true;
      #endregion

      #region Event Handlers

      /// <summary>
      /// Builds one text column per frame column, all with fill weight 1 so they get equal relative
      /// width, headed by ColumnNames in order. With no columns, a null frame or null names it
      /// returns the base columns. ColumnNames must hold at least NumberColumns entries.
      /// </summary>
      public override DataGridViewColumn[] Columns
      {
         get
         {
            if( NumberColumns > 0 )
            {
               if( m_Source != null )
               {
                  if( m_Source.ColumnNames != null )
                  {
                     DataGridViewColumn[] result = new DataGridViewColumn[NumberColumns];

                     for( int i = 0; i < result.Length; ++i )
                     {
                        DataGridViewColumn item = new DataGridViewTextBoxColumn();
                        item.FillWeight = 1.0f;
                        result[i] = item;
                        item.HeaderText = m_Source.ColumnNames[i];
                     }


                     return result;
                  }
               }
            }

            return base.Columns;
         }
      }

      /// <summary>
      /// Sets the tooltip to the row index and column name joined by a comma, e.g. row 3 of column
      /// "Age" gives "3,Age". An out-of-range column leaves the tooltip unchanged, and only a null
      /// frame defers to the base.
      /// </summary>
      public override void ToolTipTextNeeded( object sender, DataGridViewCellToolTipTextNeededEventArgs e )
      {
         if( m_Source != null )
         {
            if( m_Source.ColumnNames != null )
            {
               if( e.ColumnIndex >= 0 )
               {
                  if( e.ColumnIndex < m_Source.ColumnNames.Length )
                  {
                     string columnName = m_Source.ColumnNames[e.ColumnIndex];

                     e.ToolTipText = string.Format( "{0},{1}", e.RowIndex, columnName );
                  }
               }
            }
         }
         else
         {
            base.ToolTipTextNeeded( sender, e );
         }
      }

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
                        object item = m_Source[e.RowIndex, e.ColumnIndex];

                        if( item != null )
                        {
                           // The column's declared type, not the value's runtime type, picks the
                           // branch, so each cast assumes the frame stores that type.
                           Type t = m_Source[e.ColumnIndex].ColumnType;

                           if( t == typeof( DateTime ) )
                           {
                              DateTime d = (DateTime)item;
                              e.Value = d.ToString( DateTimeFormat );
                           }
                           else if( t == typeof( bool ) )
                           {
                              e.Value = (bool)item;
                           }
                           else if( t == typeof( int ) )
                           {
                              int d = (int)item;

                              // With zeros hidden, an int 0 becomes an empty cell and returns at
                              // once; e.g. 0 shows blank while 5 is formatted with IntegerFormat.
                              if( d == 0 )
                              {
                                 if( !AreZerosVisible )
                                 {
                                    e.Value = string.Empty;
                                    return;
                                 }
                              }
                              e.Value = d.ToString( IntegerFormat );
                           }
                           else if( t == typeof( double ) )
                           {
                              double d = (double)item;

                              // Same rule for doubles: only an exact zero, including -0.0, is
                              // hidden; 1e-300 is still formatted with NumericFormat.
                              if( d == 0 )
                              {
                                 if( !AreZerosVisible )
                                 {
                                    e.Value = string.Empty;
                                    return;
                                 }
                              }
                              e.Value = d.ToString( NumericFormat );
                           }
                           else
                           {
                              e.Value = item.ToString();
                           }
                        }
                        else
                        {
                           e.Value = string.Empty;
                        }                        

                        // Returning here means the trailing blank is reached only for a null frame
                        // or an invalid index.
                        return;
                     }
                  }
               }
            }
         }   
         e.Value = string.Empty;            
      }

      public override string ToCSV() => m_Source.ToString( true, true, ",", numericFormat_, 
         integerFormat_, dateTimeFormat_ );

      #endregion
   }
}
