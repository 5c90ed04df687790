/* Stand-in of the iOS native ad layer that NativeInterface binds with DllImport("__Internal"): each function prints its name.
   Build: gcc -shared -fPIC -O2 -o lib__Internal.so Internal.c */
#include <stdio.h>

static void say(const char *name)
{
	printf("%s\n", name);
	fflush(stdout);
}

void showBannerAd(void) { say("showBannerAd"); }
void hideBannerAd(void) { say("hideBannerAd"); }
void showWallAd(void) { say("showWallAd"); }
void showIconAd(void) { say("showIconAd"); }
void hideIconAd(void) { say("hideIconAd"); }
void showTitleIntersAd(void) { say("showTitleIntersAd"); }
void showIntersAd(void) { say("showIntersAd"); }
void showResultIntersAd(void) { say("showResultIntersAd"); }

/* SocialUploadButton also declares this one (not called). */
void _ScreenshotWriteToAlbum(const char *filename) { printf("_ScreenshotWriteToAlbum %s\n", filename ? filename : ""); fflush(stdout); }
