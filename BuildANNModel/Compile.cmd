#!/bin/sh
# Trains the ANN model: runs the generated R script (ANNBucketFinal.R) in this folder with R's
# Rscript; its output goes to ANNBucketFinal.log, the exit code tells BuildANNModel whether it worked.
exec Rscript --vanilla ANNBucketFinal.R > ANNBucketFinal.log 2>&1
