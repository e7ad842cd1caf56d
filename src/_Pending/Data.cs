// TEMPORARY (not game code): empty placeholders for the types that the 'data' part still has to write.
// Each line goes when its real type lands; this folder is deleted before the build issue is resolved.
using UnityEngine;

