# Trains one ANN model with nnet: one logistic hidden layer, linear output.
# BuildANNModel replaces the marker below with the decay (d) and the number of neurons (n).
#GENERATED_CODE
library(nnet)
set.seed(1)

data <- read.csv("ModelData.csv", strip.white = TRUE, quote = "", stringsAsFactors = FALSE)
data <- data[toupper(data$Train) == "TRUE", ]
x <- as.matrix(data[, grep("^X[0-9.]+$", names(data))])
y <- as.numeric(data$ReferenceValue)

# Trained on scaled data; the weights are then turned back to work on raw spectra and values.
xm <- colMeans(x)
xs <- apply(x, 2, sd)
xs[!is.finite(xs) | xs == 0] <- 1
ym <- mean(y)
ys <- sd(y)
if (!is.finite(ys) || ys == 0) ys <- 1

fit <- nnet(scale(x, xm, xs), (y - ym) / ys, size = n, decay = d, linout = TRUE,
            maxit = 2000, MaxNWts = 100000, trace = FALSE)

p <- ncol(x)
w <- matrix(fit$wts[1:(n * (p + 1))], nrow = n, byrow = TRUE)
hiddenBias <- w[, 1] - as.vector(w[, -1, drop = FALSE] %*% (xm / xs))
hiddenWeights <- sweep(w[, -1, drop = FALSE], 2, xs, "/")
out <- fit$wts[(n * (p + 1) + 1):length(fit$wts)]
outputBias <- out[1] * ys + ym
outputCoef <- out[-1] * ys

hidden <- paste0("h", 1:n)
rownames(hiddenWeights) <- hidden
colnames(hiddenWeights) <- colnames(x)
write.csv(format(hiddenWeights, digits = 17, trim = TRUE), "wavelengthNN.csv", quote = FALSE)
writeLines(paste(paste0(hidden, "->o"), format(outputCoef, digits = 17, trim = TRUE)), "neuronCoef.txt")
writeLines(paste(paste0("b->", hidden), format(hiddenBias, digits = 17, trim = TRUE)), "neuronBias.txt")
writeLines(paste("b->o", format(outputBias, digits = 17, trim = TRUE)), "outputBias.txt")
