using System;
using System.Runtime.InteropServices;
using CenterSpace.NMath.Core;

namespace CenterSpace.NMath.Kernel
{
  /// <summary>
  /// An interface to the MKL Pardiso Kernel routines.
  /// </summary>
  /// <para>
  /// See the MKL library documentation for a discusion of these kernel routines.
  /// </para>
  public class MklPardisoSolver : KernelBase, Matrix.IMklPardisoSolverKernel
  {
    // PUBLIC METHODS //
    ///<summary>
    /// The default constructor.
    ///</summary>
    public MklPardisoSolver()
      : base()
    {
    }

    // PUBLIC CONSTRUCTORS //

    /// <summary>
    /// Constructs a MklPardisoSolver.
    /// </summary>
    /// <param name="msgLevel">Message Level Information</param>
    /// <param name="matrixType">Defines the matrix type.</param>
    public MklPardisoSolver(int msgLevel, int matrixType)
    {
      // maxfct and mnum are both 1, so the native solver keeps a single factorization and every
      // call works on slot 1 of it.
      m_maxfct = 1;
      m_mnum = 1;
      m_msgLevel = msgLevel;
      m_matrixType = matrixType;
      // The native solver needs a 64-entry parameter array and a 64-entry handle array.
      m_iparm = new int[kPardisoArrayLength];
      // m_pt is the native solver's internal handle. It must be all zero before the first call and
      // must not be modified between calls, because the native code stores its own addresses in
      // it. The default constructor leaves it null, and the destructor checks for that.
      m_pt = new IntPtr[kPardisoArrayLength];
      for (int i = 0; i < kPardisoArrayLength; i++)
      {
        m_pt[i] = IntPtr.Zero;
        m_iparm[i] = 0;
      }
      // A value of 0 in iparm[0] lets the native solver fill in its own defaults. Each Factor and
      // Solve call on the single-precision path overwrites this setting.
      m_iparm[0] = 0;
    }

    // IMklPardisoSolverKernel Implementation
    /// <summary>
    /// Returns an IMklPardisoSolverKernel object that represents the x86-specific interface to the MKL Pardiso Kernel.
    /// </summary>
    /// <returns>An x86-specific interface to the MKL Pardiso Kernel.</returns>
    public Matrix.IMklPardisoSolverKernel GetInstance(int msgLevel, int matrixType)
    {
      // Every call returns a new solver with its own handle, so factorizations from different
      // instances never share native memory.
      return new MklPardisoSolver(msgLevel, matrixType);
    }

    /// <summary>
    /// Performs Cholesky factorization of a real symmetric positive-definite matrix.
    /// </summary>
    /// <param name="numEquations">The number of equations</param>
    /// <param name="a">The non-zero elements of the matrix.</param>
    /// <param name="ia">The column indices of the nonzero elements of the matrix.</param>
    /// <param name="ja">The row pointers of the nonzero elements of the matrix.
    /// Contains the matrix indices pointing to the first non-zero element in the job array.
    ///</param>
    /// <returns>The error code.</returns>
    public int Factor(Int32 numEquations, Single[] a, int[] ia, int[] ja)
    {
      // The destructor passes this value to the release phase, so it is updated on every Factor
      // and Solve call.
      m_numEquations = numEquations;
      unsafe
      {
        // Pinning the element at index 0 throws on a null or empty array before any native call is
        // made. The pin holds the buffer in place only while the native call runs.
        fixed (float* a_local = &a[0])
        {
          fixed (int* ia_local = &ia[0])
          {
            fixed (int* ja_local = &ja[0])
            {
              return Factor(numEquations, a_local, ia_local, ja_local);
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs Cholesky factorization of a real symmetric positive-definite matrix.
    /// </summary>
    /// <param name="numEquations">The number of equations</param>
    /// <param name="a">The non-zero elements of the matrix.</param>
    /// <param name="ia">The column indices of the nonzero elements of the matrix.</param>
    /// <param name="ja">The row pointers of the nonzero elements of the matrix.
    /// Contains the matrix indices pointing to the first non-zero element in the job array.
    ///</param>
    /// <returns>The error code.</returns>
    public int Factor(Int32 numEquations, FloatComplex[] a, int[] ia,
      int[] ja)
    {
      m_numEquations = numEquations;
      unsafe
      {
        fixed (FloatComplex* a_local = &a[0])
        {
          fixed (int* ia_local = &ia[0])
          {
            fixed (int* ja_local = &ja[0])
            {
              // A FloatComplex array is passed as interleaved float pairs (real, imaginary). For
              // example, 5 complex nonzeros are read as 10 floats. The matrix type given to the
              // constructor must be a complex type, or the native solver reads the values as real.
              float* temp_a = (float*)a_local;
              return Factor(numEquations, temp_a, ia_local, ja_local);
            }
          }
        }
      }
    }

    /// <summary>
    /// This runs analysis (phase 11) and then numerical factorization (phase 22) on the same
    /// handle. Solve depends on the factorization that this method leaves in m_pt.
    /// </summary>
    private unsafe int Factor(int numEquations,
      float* a, int* ia, int* ja)
    {
      // The parameter array is cleared on every call so that output values from an earlier call
      // cannot change this run.
      for (int j = 0; j < m_iparm.Length; j++)
      {
        m_iparm[j] = 0;
      }
      // Setting iparm[0] to 1 tells the native solver to use the values in this array instead of
      // its defaults. Every entry not set here stays 0.
      m_iparm[0] = 1;    /* No solver default */
      // In MKL's zero-based iparm layout, index 27 selects single precision. This matches the
      // float buffers passed on this path.
      m_iparm[27] = 1;   /* Single precision */

      fixed (IntPtr* pt_local = &m_pt[0])
      {
        fixed (int* iparm_local = &m_iparm[0])
        {
          int error = 0;
          int idum = 0;
          int nrhs = 1;
          float fdum = 0.0F;
          int phase = 11;

          // The native entry point takes every scalar by pointer. Copying the fields into locals
          // gives them addresses that stay fixed for the duration of the call.
          int local_numEquations = numEquations;
          int local_mnum = m_mnum;
          int local_maxfct = m_maxfct;
          int local_matrixType = m_matrixType;
          int local_msgLevel = m_msgLevel;

          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: pardiso_");
          }
          // Phase 11 performs reordering and symbolic factorization. Only the structure given by
          // ia and ja is used here, and a is passed as well. No right-hand side exists yet, so a
          // dummy value stands in for rhs and soln.
          pardiso(pt_local, &local_maxfct, &local_mnum, &local_matrixType,
          &phase, &local_numEquations, a, ia, ja, &idum, &nrhs,
          iparm_local, &local_msgLevel, &fdum, &fdum, &error);
          // A failed analysis leaves nothing to factor, so its error code is returned without
          // running phase 22.
          if (error != 0)
          {
            return error;
          }
          /* Factoring */
          phase = 22;          /* only factorization */
          // The native call can write to iparm, so this entry is set again before the second
          // phase.
          iparm_local[27] = 1; /* Single precision */
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: pardiso_");
          }
          // Phase 22 computes the numerical factors from a, using the ordering stored in m_pt by
          // phase 11. The arrays must describe the same structure as in the first call.
          pardiso(pt_local, &local_maxfct, &local_mnum, &local_matrixType,
            &phase, &local_numEquations, a, ia, ja, &idum, &nrhs,
            iparm_local, &local_msgLevel, &fdum, &fdum, &error);
          return error;
        }
      }
    }

    /// <summary>
    /// Performs Bunch-Kaufman factorization of a real indefinite symmetric matrix.
    /// </summary>
    /// <param name="numEquations">The number of equations</param>
    /// <param name="a">The non-zero elements of the matrix.</param>
    /// <param name="ia">The column indices of the nonzero elements of the matrix.</param>
    /// <param name="ja">The row pointers of the nonzero elements of the matrix.
    /// Contains the matrix indices pointing to the first non-zero element in the job array.
    ///</param>
    /// <returns>The error code.</returns>
    public int Factor(Int32 numEquations, Double[] a, int[] ia, int[] ja)
    {
      m_numEquations = numEquations;
      unsafe
      {
        fixed (double* a_local = &a[0])
        {
          fixed (int* ia_local = &ia[0])
          {
            fixed (int* ja_local = &ja[0])
            {
              return Factor(numEquations, a_local, ia_local, ja_local);
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs Bunch-Kaufman factorization of a real indefinite symmetric matrix.
    /// </summary>
    /// <param name="numEquations">The number of equations</param>
    /// <param name="a">The non-zero elements of the matrix.</param>
    /// <param name="ia">The column indices of the nonzero elements of the matrix.</param>
    /// <param name="ja">The row pointers of the nonzero elements of the matrix.
    /// Contains the matrix indices pointing to the first non-zero element in the job array.
    ///</param>
    /// <returns>The error code.</returns>
    public int Factor(Int32 numEquations, DoubleComplex[] a, int[] ia,
      int[] ja)
    {
      m_numEquations = numEquations;
      unsafe
      {
        fixed (DoubleComplex* a_local = &a[0])
        {
          fixed (int* ia_local = &ia[0])
          {
            fixed (int* ja_local = &ja[0])
            {
              // A DoubleComplex array is passed as interleaved double pairs, real then imaginary.
              // For example, 4 complex nonzeros become 8 doubles.
              double* temp_a = (double*)a_local;
              return Factor(numEquations, temp_a, ia_local, ja_local);
            }
          }
        }
      }
    }

    /// <summary>
    /// Same analysis-then-factor sequence as the float path. This path does not clear or set iparm,
    /// so it uses whatever the array already holds: all zeros after construction, which means
    /// native defaults with double precision.
    /// </summary>
    private unsafe int Factor(int numEquations,
      double* a, int* ia, int* ja)
    {
      fixed (IntPtr* pt_local = &m_pt[0])
      {
        fixed (int* iparm_local = &m_iparm[0])
        {
          int error = 0;
          int idum = 0;
          int nrhs = 1;
          double fdum = 0.0f;
          int phase = 11;

          int local_numEquations = numEquations;
          int local_mnum = m_mnum;
          int local_maxfct = m_maxfct;
          int local_matrixType = m_matrixType;
          int local_msgLevel = m_msgLevel;

          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: pardiso_");
          }
          pardiso(pt_local, &local_maxfct, &local_mnum, &local_matrixType, &phase,
            &local_numEquations, a, ia, ja, &idum, &nrhs, iparm_local, &local_msgLevel,
            &fdum, &fdum, &error);
          // If phase 11 returns a nonzero error code, phase 22 is skipped.
          if (error != 0)
          {
            return error;
          }

          phase = 22;
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: pardiso_");
          }
          pardiso(pt_local, &local_maxfct, &local_mnum, &local_matrixType, &phase,
            &local_numEquations, a, ia, ja, &idum, &nrhs, iparm_local, &local_msgLevel,
            &fdum, &fdum, &error);
          return error;
        }
      }
    }

    /// <summary>
    /// Performs a forward and backward solve using the factorization computed by Factor.
    /// </summary>
    /// <param name="numEquations">The number of equations</param>
    /// <param name="a">The non-zero elements of the matrix.</param>
    /// <param name="ia">The column indices of the nonzero elements of the matrix.</param>
    /// <param name="ja">The row pointers of the nonzero elements of the matrix.
    /// Contains the matrix indices pointing to the first non-zero element in the job array.
    ///</param>
    /// <param name="nrhs">The number of right-hand sides.</param>
    /// <param name="rhs">The right hand side vector.</param>
    /// <param name="soln">The solution vector.</param>
    /// <returns>The error code.</returns>
    public int Solve(int numEquations, Single[] a, Int32[] ia, Int32[] ja,
                        int nrhs, Single[] rhs, Single[] soln)
    {
      m_numEquations = numEquations;
      unsafe
      {
        fixed (float* a_local = &a[0])
        {
          fixed (float* rhs_local = &rhs[0])
          {
            fixed (float* soln_local = &soln[0])
            {
              fixed (int* ia_local = &ia[0])
              {
                fixed (int* ja_local = &ja[0])
                {
                  return Solve(numEquations, a_local, ia_local, ja_local, nrhs,
                               rhs_local, soln_local);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs a forward and backward solve using the factorization computed by Factor.
    /// </summary>
    /// <param name="numEquations">The number of equations</param>
    /// <param name="a">The non-zero elements of the matrix.</param>
    /// <param name="ia">The column indices of the nonzero elements of the matrix.</param>
    /// <param name="ja">The row pointers of the nonzero elements of the matrix.
    /// Contains the matrix indices pointing to the first non-zero element in the job array.
    ///</param>
    /// <param name="nrhs">The number of right-hand sides.</param>
    /// <param name="rhs">The right hand side vector.</param>
    /// <param name="soln">The solution vector.</param>
    /// <returns>The error code.</returns>
    public int Solve(int numEquations, Single[] a, Int32[] ia, Int32[] ja,
                      int nrhs, FloatDataBlock rhs, Single[] soln)
    {
      m_numEquations = numEquations;
      unsafe
      {
        fixed (float* a_local = &a[0])
        {
          // The data block's offset lets the right-hand side start partway into its backing array.
          // The native solver reads nrhs times numEquations values from that point.
          fixed (float* rhs_local = &rhs.Data[rhs.Offset])
          {
            fixed (float* soln_local = &soln[0])
            {
              fixed (int* ia_local = &ia[0])
              {
                fixed (int* ja_local = &ja[0])
                {
                  return Solve(numEquations, a_local, ia_local, ja_local, nrhs,
                               rhs_local, soln_local);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs a forward and backward solve using the factorization computed by Factor.
    /// </summary>
    /// <param name="numEquations">The number of equations</param>
    /// <param name="a">The non-zero elements of the matrix.</param>
    /// <param name="ia">The column indices of the nonzero elements of the matrix.</param>
    /// <param name="ja">The row pointers of the nonzero elements of the matrix.
    /// Contains the matrix indices pointing to the first non-zero element in the job array.
    ///</param>
    /// <param name="nrhs">The number of right-hand sides.</param>
    /// <param name="rhs">The right hand side vector.</param>
    /// <param name="soln">The solution vector.</param>
    /// <returns>The error code.</returns>
    public int Solve(int numEquations, FloatComplex[] a, Int32[] ia, Int32[] ja,
                      int nrhs, FloatComplex[] rhs, FloatComplex[] soln)
    {
      m_numEquations = numEquations;
      unsafe
      {
        fixed (FloatComplex* a_local = &a[0])
        {
          fixed (FloatComplex* rhs_local = &rhs[0])
          {
            fixed (FloatComplex* soln_local = &soln[0])
            {
              fixed (int* ia_local = &ia[0])
              {
                fixed (int* ja_local = &ja[0])
                {
                  float* temp_a = (float*)a_local;
                  float* temp_rhs = (float*)rhs_local;
                  float* temp_soln = (float*)soln_local;
                  return Solve(numEquations, temp_a, ia_local, ja_local, nrhs,
                    temp_rhs, temp_soln);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs a forward and backward solve using the factorization computed by Factor.
    /// </summary>
    /// <param name="numEquations">The number of equations</param>
    /// <param name="a">The non-zero elements of the matrix.</param>
    /// <param name="ia">The column indices of the nonzero elements of the matrix.</param>
    /// <param name="ja">The row pointers of the nonzero elements of the matrix.
    /// Contains the matrix indices pointing to the first non-zero element in the job array.
    ///</param>
    /// <param name="nrhs">The number of right-hand sides.</param>
    /// <param name="rhs">The right hand side vector.</param>
    /// <param name="soln">The solution vector.</param>
    /// <returns>The error code.</returns>
    public int Solve(int numEquations, FloatComplex[] a, Int32[] ia, Int32[] ja,
                      int nrhs, FloatComplexDataBlock rhs, FloatComplex[] soln)
    {
      m_numEquations = numEquations;
      unsafe
      {
        fixed (FloatComplex* a_local = &a[0])
        {
          // The complex right-hand side and the solution are reinterpreted as float pairs in the
          // same way as the matrix values.
          fixed (FloatComplex* rhs_local = &rhs.Data[rhs.Offset])
          {
            fixed (FloatComplex* soln_local = &soln[0])
            {
              fixed (int* ia_local = &ia[0])
              {
                fixed (int* ja_local = &ja[0])
                {
                  float* temp_a = (float*)a_local;
                  float* temp_rhs = (float*)rhs_local;
                  float* temp_soln = (float*)soln_local;
                  return Solve(numEquations, temp_a, ia_local, ja_local, nrhs,
                    temp_rhs, temp_soln);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Phase 33 performs forward and back substitution with the factors held in m_pt. Factor must
    /// have succeeded on this instance first, with the same matrix type and structure.
    /// </summary>
    private unsafe int Solve(int numEquations,
      float* a, int* ia, int* ja,
      int nrhs, float* rhs, float* soln)
    {
      // iparm is reset and the single-precision selection is set again, so the solve runs with the
      // same precision as the float factorization.
      for (int j = 0; j < m_iparm.Length; j++)
      {
        m_iparm[j] = 0;
      }
      m_iparm[0] = 1;    /* No solver default */
      m_iparm[27] = 1;   /* Single precision */

      fixed (IntPtr* pt_local = &m_pt[0])
      {
        int local_numEquations = numEquations;
        int local_mnum = m_mnum;
        int local_maxfct = m_maxfct;
        int local_matrixType = m_matrixType;
        int local_msgLevel = m_msgLevel;
        // rhs and soln hold nrhs columns of numEquations values each, stored one column after
        // another. For example, 100 equations with 3 right-hand sides need 300 entries in each
        // buffer. For complex values, the count is in complex elements.
        int local_nrhs = nrhs;
        fixed (int* iparm_local = &m_iparm[0])
        {
          int idum;
          int phase;
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: pardiso_");
          }
          int error = 0;
          phase = 33;
          // The solution is written into soln. Because the rhs and soln buffers are separate, the
          // right-hand side passed in is not used as the output.
          pardiso(pt_local, &local_maxfct, &local_mnum, &local_matrixType,
            &phase, &local_numEquations, a, ia, ja, &idum, &local_nrhs,
            iparm_local, &local_msgLevel, rhs, soln, &error);
          GC.KeepAlive(this);
          return error;
        }
      }
    }

    /// <summary>
    /// Performs a forward and backward solve using the factorization computed by Factor.
    /// </summary>
    /// <param name="numEquations">The number of equations</param>
    /// <param name="a">The non-zero elements of the matrix.</param>
    /// <param name="ia">The column indices of the nonzero elements of the matrix.</param>
    /// <param name="ja">The row pointers of the nonzero elements of the matrix.
    /// Contains the matrix indices pointing to the first non-zero element in the job array.
    ///</param>
    /// <param name="nrhs">The number of right-hand sides.</param>
    /// <param name="rhs">The right hand side vector.</param>
    /// <param name="soln">The solution vector.</param>
    /// <returns>The error code.</returns>
    public int Solve(int numEquations, Double[] a, int[] ia, int[] ja,
      int nrhs, Double[] rhs, Double[] soln)
    {
      m_numEquations = numEquations;
      unsafe
      {
        fixed (double* a_local = &a[0])
        {
          fixed (double* rhs_local = &rhs[0])
          {
            fixed (double* soln_local = &soln[0])
            {
              fixed (int* ia_local = &ia[0])
              {
                fixed (int* ja_local = &ja[0])
                {
                  return Solve(numEquations, a_local, ia_local, ja_local, nrhs,
                               rhs_local, soln_local);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs a forward and backward solve using the factorization computed by Factor.
    /// </summary>
    /// <param name="numEquations">The number of equations</param>
    /// <param name="a">The non-zero elements of the matrix.</param>
    /// <param name="ia">The column indices of the nonzero elements of the matrix.</param>
    /// <param name="ja">The row pointers of the nonzero elements of the matrix.
    /// Contains the matrix indices pointing to the first non-zero element in the job array.
    ///</param>
    /// <param name="nrhs">The number of right-hand sides.</param>
    /// <param name="rhs">The right hand side vector.</param>
    /// <param name="soln">The solution vector.</param>
    /// <returns>The error code.</returns>
    public int Solve(int numEquations, Double[] a, int[] ia, int[] ja,
                      int nrhs, DoubleDataBlock rhs, Double[] soln)
    {
      m_numEquations = numEquations;
      unsafe
      {
        fixed (double* a_local = &a[0])
        {
          fixed (double* rhs_local = &rhs.Data[rhs.Offset])
          {
            fixed (double* soln_local = &soln[0])
            {
              fixed (int* ia_local = &ia[0])
              {
                fixed (int* ja_local = &ja[0])
                {
                  return Solve(numEquations, a_local, ia_local, ja_local, nrhs,
                               rhs_local, soln_local);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs a forward and backward solve using the factorization computed by Factor.
    /// </summary>
    /// <param name="numEquations">The number of equations</param>
    /// <param name="a">The non-zero elements of the matrix.</param>
    /// <param name="ia">The column indices of the nonzero elements of the matrix.</param>
    /// <param name="ja">The row pointers of the nonzero elements of the matrix.
    /// Contains the matrix indices pointing to the first non-zero element in the job array.
    ///</param>
    /// <param name="nrhs">The number of right-hand sides.</param>
    /// <param name="rhs">The right hand side vector.</param>
    /// <param name="soln">The solution vector.</param>
    /// <returns>The error code.</returns>
    public int Solve(int numEquations, DoubleComplex[] a, Int32[] ia, Int32[] ja,
                      int nrhs, DoubleComplex[] rhs, DoubleComplex[] soln)
    {
      m_numEquations = numEquations;
      unsafe
      {
        fixed (DoubleComplex* a_local = &a[0])
        {
          fixed (DoubleComplex* rhs_local = &rhs[0])
          {
            fixed (DoubleComplex* soln_local = &soln[0])
            {
              fixed (int* ia_local = &ia[0])
              {
                fixed (int* ja_local = &ja[0])
                {
                  double* temp_a = (double*)a_local;
                  double* temp_rhs = (double*)rhs_local;
                  double* temp_soln = (double*)soln_local;
                  return Solve(numEquations, temp_a, ia_local, ja_local, nrhs,
                    temp_rhs, temp_soln);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Performs a forward and backward solve using the factorization computed by Factor.
    /// </summary>
    /// <param name="numEquations">The number of equations</param>
    /// <param name="a">The non-zero elements of the matrix.</param>
    /// <param name="ia">The column indices of the nonzero elements of the matrix.</param>
    /// <param name="ja">The row pointers of the nonzero elements of the matrix.
    /// Contains the matrix indices pointing to the first non-zero element in the job array.
    ///</param>
    /// <param name="nrhs">The number of right-hand sides.</param>
    /// <param name="rhs">The right hand side vector.</param>
    /// <param name="soln">The solution vector.</param>
    /// <returns>The error code.</returns>
    public int Solve(int numEquations, DoubleComplex[] a, Int32[] ia,
      Int32[] ja, int nrhs, DoubleComplexDataBlock rhs,
      DoubleComplex[] soln)
    {
      m_numEquations = numEquations;
      unsafe
      {
        fixed (DoubleComplex* a_local = &a[0])
        {
          fixed (DoubleComplex* rhs_local = &rhs.Data[rhs.Offset])
          {
            fixed (DoubleComplex* soln_local = &soln[0])
            {
              fixed (int* ia_local = &ia[0])
              {
                fixed (int* ja_local = &ja[0])
                {
                  double* temp_a = (double*)a_local;
                  double* temp_rhs = (double*)rhs_local;
                  double* temp_soln = (double*)soln_local;
                  return Solve(numEquations, temp_a, ia_local, ja_local, nrhs,
                    temp_rhs, temp_soln);
                }
              }
            }
          }
        }
      }
    }

    /// <summary>
    /// Double-precision solve. Unlike the float path, it leaves iparm as the last call left it.
    /// </summary>
    private unsafe int Solve(int numEquations, double* a,
      int* ia, int* ja, int nrhs, double* rhs, double* soln)
    {
      // The handle array is pinned again for this call. Its contents are the native solver's
      // addresses saved from Factor.
      fixed (IntPtr* pt_local = &m_pt[0])
      {
        int local_numEquations = numEquations;
        int local_mnum = m_mnum;
        int local_maxfct = m_maxfct;
        int local_matrixType = m_matrixType;
        int local_msgLevel = m_msgLevel;
        int local_nrhs = nrhs;
        fixed (int* iparm_local = &m_iparm[0])
        {
          int idum;
          int phase;
          int error = 0;
          if (NMathConfiguration.LogVerbose)
          {
            NMathConfiguration.Log("Native call: pardiso_");
          }
          phase = 33;
          pardiso(pt_local, &local_maxfct, &local_mnum, &local_matrixType,
            &phase, &local_numEquations, a, ia, ja, &idum,
            &local_nrhs, iparm_local, &local_msgLevel, rhs,
            soln, &error);
          GC.KeepAlive(this);
          return error;
        }
      }
    }

    // FIELDS //
    private const int kPardisoArrayLength = 64;
    private int[] m_iparm;
    private IntPtr[] m_pt;
    private int m_numEquations;
    /// <summary>
    /// These scalars are sent to the native solver on every call, including the release call, so
    /// they must stay consistent between Factor, Solve and finalization.
    /// </summary>
    private int m_maxfct;
    private int m_mnum;
    private int m_matrixType;
    private int m_msgLevel;

    // DESTRUCTOR -- Release allocations in pardiso DLL
    ~MklPardisoSolver()
    {
      // A null handle means the object was built with the default constructor and never created
      // native state, so nothing needs to be released.
      if (m_pt != null) // Object constructed
      {
        if (m_pt.Length != 0)
        {
          unsafe
          {
            // The finalizer is the only place native memory is released. Until the garbage
            // collector runs it, each instance keeps its factorization in native memory.
            fixed (IntPtr* pt_local = &m_pt[0])
            {
              double fdum = 0.0;
              int idum = 0;
              int nrhs = 1;
              int error = 0;
              // Phase -1 frees all internal memory held through m_pt. It does not read any matrix
              // data, so dummy scalars stand in for a, ia, ja, rhs and soln.
              int phase = -1;
              int local_numEquations = m_numEquations;
              int local_mnum = m_mnum;
              int local_maxfct = m_maxfct;
              int local_matrixType = m_matrixType;
              int local_msgLevel = m_msgLevel;
              fixed (int* iparm_local = &m_iparm[0])
              {
                if (NMathConfiguration.LogVerbose)
                {
                  NMathConfiguration.Log("Native call: pardiso_");
                }
                // Any error code from the release call is discarded, because a finalizer has no
                // caller to report it to.
                pardiso(pt_local, &local_maxfct, &local_mnum, &local_matrixType, &phase,
                &local_numEquations, &fdum, &idum, &idum, &idum, &nrhs,
                iparm_local, &local_msgLevel, &fdum, &fdum, &error);
              }
            }
          }
        }
      }
    }

    #region x86 external methods
    /// <summary>
    /// Pardiso native function
    /// </summary>
    /// <param name="pt">Address pointer</param>
    /// <param name="maxfct">Maximum number of numerical factorizations.</param>
    /// <param name="mnum">Which factorization to use.</param>
    /// <param name="matrixType">Matrix type.</param>
    /// <param name="phase">Phase</param>
    /// <param name="numEquations">Number of equations to solve.</param>
    /// <param name="a">Non-zero matrix values.</param>
    /// <param name="ia">Index into col index array.</param>
    /// <param name="ja">Matrix column indices.</param>
    /// <param name="idum">Not used.</param>
    /// <param name="nrhs">Number of right hand sides.</param>
    /// <param name="iparm">Parameter array.</param>
    /// <param name="msgLevel">Message Level.</param>
    /// <param name="rhs">The right hand side vector.</param>
    /// <param name="soln">The solution vector.</param>
    /// <param name="error">Error code.</param>
    [DllImport(NMATH_LAPACK_DLL,
    EntryPoint = "pardiso_", CallingConvention = CallingConvention.Cdecl)]
    private static unsafe extern void pardiso(IntPtr* pt, int* maxfct, int* mnum,
      int* matrixType, int* phase, int* numEquations,
      void* a, int* ia, int* ja, int* idum,
      int* nrhs, int* iparm, int* msgLevel,
      void* rhs, void* soln, int* error);

    #endregion x86 external methods
  } // class MklPardisoSolver
} // namespace CenterSpace.NMath.Kernel
