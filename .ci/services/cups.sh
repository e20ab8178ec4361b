#!/usr/bin/env bash
# What the printing tests need: wkhtmltopdf (HTML to PDF, behind stubs/Pechkin and stubs/SelectPdf),
# pdftotext (poppler-utils) and a CUPS server with cups-pdf's printer "PDF" as the default, so that a
# PrintDocument printed under Mono becomes a PDF file in $HOME/PDF (cups-pdf's "Out ${HOME}/PDF").
# A second cups-pdf queue is named "Comandera", the printer FenlaNix's letter-size receipt switches to
# when no POS document names one (Mono's PrinterSettings throws on a printer name CUPS does not know).
# Installs what is missing, starts cupsd if it is not running. Last stdout line: the PID of the cupsd it started.
set -eu
need=""
for p in cups printer-driver-cups-pdf wkhtmltopdf poppler-utils; do
  dpkg -s "$p" >/dev/null 2>&1 || need="$need $p"
done
if [ -n "$need" ]; then
  export DEBIAN_FRONTEND=noninteractive
  apt-get update -qq >/dev/null && apt-get install -y -qq $need >/dev/null 2>&1
fi
running() { lpstat -r 2>/dev/null | grep -q "scheduler is running"; }
# A cupsd already running is used as it is and not reported (not ours to stop): the last line is then empty.
pid=""
if ! running; then
  /usr/sbin/cupsd -f >/dev/null 2>&1 &
  pid=$!
  for i in $(seq 50); do running && break; sleep 0.2; done
else
  echo "cups: cupsd already running; using it" >&2
fi
for q in PDF Comandera; do
  if ! lpstat -p $q >/dev/null 2>&1; then
    lpadmin -p $q -E -v cups-pdf:/ -P /usr/share/ppd/cups-pdf/CUPS-PDF_opt.ppd 2>/dev/null
  fi
done
lpadmin -d PDF 2>/dev/null
echo "$pid"
