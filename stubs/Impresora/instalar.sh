#!/bin/sh
# Stand-in printer for VelleLio (the shops' ticket printers are devices that are not here).
# Every print job lands as a file in the folder named by VELLELIO_IMPRESION:
#  - raw tickets (RawPrinterHelper -> winspool.drv) as <date>_<time>_<pid>_<n>_<printer>.prn,
#    through libwinspool.so (winspool.c), which Mono loads for winspool.drv by a dllmap entry
#    this script adds to Mono's global config;
#  - PrintDocument tickets (Ticket2*) as PDF files job_<id>-<title>.pdf, through a CUPS queue
#    (cups-pdf) that this script makes the default printer, so the program's
#    "default printer" (PrintDocument.PrinterSettings.PrinterName) is this queue.
# The queue is named by VELLELIO_IMPRESORA (default VelleLio). Re-runnable; run as root.
set -e
DIR=$(cd "$(dirname "$0")" && pwd)
CARPETA="${VELLELIO_IMPRESION:-/tmp/vellelio-impresion}"
NOMBRE="${VELLELIO_IMPRESORA:-VelleLio}"
mkdir -p "$CARPETA"
chmod 1777 "$CARPETA"

# 1. winspool.drv for Mono
make -s -C "$DIR" libwinspool.so
MONOCFG=/etc/mono/config
ENTRADA="<dllmap dll=\"i:winspool.drv\" target=\"$DIR/libwinspool.so\" os=\"!windows\"/>"
if ! grep -qF "$ENTRADA" "$MONOCFG"; then
    sed -i '/dll="i:winspool.drv"/d' "$MONOCFG"
    sed -i "s|</configuration>|\t$ENTRADA\n</configuration>|" "$MONOCFG"
fi

# 2. CUPS with a PDF printer for PrintDocument. If it cannot be set up, the raw printer above
#    still works and PrintDocument finds no printer; the script says so and goes on.
instalar_cups() {
    if [ ! -x /usr/lib/cups/backend/cups-pdf ] || ! command -v pdftotext >/dev/null; then
        export DEBIAN_FRONTEND=noninteractive
        apt-get install -y --no-install-recommends cups printer-driver-cups-pdf poppler-utils >/dev/null 2>&1 ||
            { apt-get update >/dev/null 2>&1 &&
              apt-get install -y --no-install-recommends cups printer-driver-cups-pdf poppler-utils >/dev/null 2>&1; } ||
            return 1
    fi
    sed -i "s|^#\?Out .*|Out $CARPETA|; s|^#\?Label .*|Label 2|; s|^#\?UserUMask .*|UserUMask 0000|" /etc/cups/cups-pdf.conf
    corriendo() { lpstat -r 2>/dev/null | grep -q "is running"; }
    if ! corriendo; then
        cupsd || return 1
        i=0
        while ! corriendo && [ $i -lt 50 ]; do sleep 0.2; i=$((i + 1)); done
    fi
    if ! lpstat -p "$NOMBRE" >/dev/null 2>&1; then
        lpadmin -p "$NOMBRE" -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null || return 1
    fi
    lpadmin -d "$NOMBRE"
}
if instalar_cups; then
    echo "impresora $NOMBRE -> $CARPETA"
else
    echo "aviso: no se pudo preparar CUPS; solo la impresora cruda (winspool) -> $CARPETA" >&2
fi
