/* Stand-in for Windows' shlwapi.dll under Mono: StrCmpLogicalW, the natural-order string compare
   (digit runs compare as numbers, other characters without regard to case). Mono maps
   "shlwapi.dll" to this library through the dllmap in the calling assembly's .config. */
#include <stdint.h>

static int is_digit(uint16_t c) { return c >= '0' && c <= '9'; }

static uint16_t fold(uint16_t c) { return (c >= 'a' && c <= 'z') ? (uint16_t)(c - 32) : c; }

int StrCmpLogicalW(const uint16_t *a, const uint16_t *b)
{
    while (*a && *b) {
        if (is_digit(*a) && is_digit(*b)) {
            const uint16_t *ea, *eb;
            while (*a == '0' && is_digit(a[1])) a++;
            while (*b == '0' && is_digit(b[1])) b++;
            for (ea = a; is_digit(*ea); ea++) ;
            for (eb = b; is_digit(*eb); eb++) ;
            if (ea - a != eb - b) return (ea - a) < (eb - b) ? -1 : 1;
            for (; a < ea; a++, b++)
                if (*a != *b) return *a < *b ? -1 : 1;
        } else {
            if (fold(*a) != fold(*b)) return fold(*a) < fold(*b) ? -1 : 1;
            a++;
            b++;
        }
    }
    return *a ? 1 : (*b ? -1 : 0);
}
